/*
 * Stores a project folder name and provides a plain list type for collections of such folders.
 * Neither type adds logic beyond storage.
 */
using System.Collections.Generic;

namespace SyleTec.Design {
	public class VSProjectFolder {
		#region Fields
		/// <summary>
		/// Starts as an empty string, so FolderName returns null only when null is assigned
		/// explicitly.
		/// </summary>
		string folderName = "";
		#endregion Fields

		#region Constructor(s)
		public VSProjectFolder() {
		}

		public VSProjectFolder(string aFolderName) {
			this.folderName = aFolderName;
		}
		#endregion Constructor(s)

		#region Public Properties
		public string FolderName {
			get { return this.folderName; }
			set { this.folderName = value; }
		} 
		#endregion Public Properties
	}

	public class VSProjectFolderCollection : List<VSProjectFolder> {
		#region Constructor(s)
		public VSProjectFolderCollection() {
		}
		#endregion Constructor(s)
	}
}
