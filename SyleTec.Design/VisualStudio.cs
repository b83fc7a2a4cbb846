namespace SyleTec.Design
{
	using System;
	using System.IO;
	using System.Diagnostics;
	using EnvDTE;
	using EnvDTE80;
	using VSLangProj;
	using VSLangProj80;
	using SyleTec.Runtime.Classes;
	using SyleTec.Runtime.Utils;

	/// <summary>
	/// Contains static members helpers an data for Visual Studio .NET usage
	/// </summary>
	public sealed class VisualStudio
	{
		
		private static DTE2 visualstudio;
		private VisualStudio()
		{
		}
		#region Visual Studio Specific
		/// <summary>
		/// The primiary way to get access to the Visual Studio instance
		/// </summary>
		[CLSCompliant(false)]
		public static DTE2 VisualStudioInstance
		{
			get
			{
				// Binds to the instance registered as VisualStudio.DTE.8.0 in the running object
				// table. GetActiveObject throws when none is registered, and with several running,
				// whichever the table returns is used. A null result is not cached, so the next
				// get looks again.
				if (visualstudio==null)
					visualstudio = System.Runtime.InteropServices.Marshal.GetActiveObject("VisualStudio.DTE.8.0") as DTE2;
				return visualstudio;
			}
			// Lets a caller supply its own instance instead of the table lookup.
			set
			{
				visualstudio = value;
			}
		}

		/// <summary>
		/// Check if normal application is running in devenv.exe as Add-In
		/// </summary>
		public static bool InDesignMode
		{
			get
			{
				// Process names carry no extension, and the compare ignores case.
				LogHelper.WriteLog(Convert.ToString(string.Compare(System.Diagnostics.Process.GetCurrentProcess().ProcessName, "devenv", true) == 0));
				return string.Compare(System.Diagnostics.Process.GetCurrentProcess().ProcessName, "devenv", true) == 0;

			}
		}

		/// <summary>
		/// Get project based on project id
		/// </summary>
		/// <param name="aProjectId">project identifier</param>
		/// <returns>VSProject for project</returns>
		public static VSProject GetVSProject(string aProjectId)
		{
			return CreateVSProject(GetProject(aProjectId));
		}

		/// <summary>
		/// Get project based on project id
		/// </summary>
		/// <param name="aProjectId">project identifier</param>
		/// <returns>Project object model</returns>
		[CLSCompliant(false)]
		public static EnvDTE.Project GetProject(string aProjectId)
		{
			DTE2 vs = VisualStudioInstance;
			// Only the top level of Solution.Projects is searched, matching UniqueName without
			// regard to case. Throws SyleTecException instead of returning null when nothing
			// matches.
			foreach (Project p in vs.Solution.Projects)
			{
				if (p!=null && p.UniqueName!=null)
				{
					LogHelper.WriteLog("Compare1: " + aProjectId);
					LogHelper.WriteLog("Compare2: " + p.UniqueName);
					if (string.Compare(aProjectId, p.UniqueName, true)==0)
						return p;
				}
			}
			LogHelper.WriteLog("Project not found for ID:" + aProjectId);
			throw new SyleTecException("Project not found for ID:" + aProjectId);
		}

		/// <summary>
		/// Get active project based on the open document
		/// </summary>
		/// <returns>VSProject</returns>
		public static VSProject GetActiveProject()
		{
			// Returns null when the active document has no project item or project, including when
			// no document is active.
			if (DocumentHasProjectItem(ActiveDocument) && ItemsHasParentProject(ActiveDocument.ProjectItem))
				return CreateVSProject(ActiveDocument.ProjectItem.ContainingProject);
			return null;
		}
		
		private static bool PropertyExists(EnvDTE.Project aProject, string aPropertySetting)
		{
			// Properties.Item throws for an unknown name, so the exception serves as the existence
			// test.
			try
			{
				aProject.Properties.Item(aPropertySetting);
				return true;
			}
			catch
			{
				return false;
			}
		}
		
		/// <summary>
		/// Returns a collection of all available projects in current solution
		/// </summary>
		/// <returns>VSProjectCollection with project VSProject</returns>
		public static VSProjectCollection GetProjectCollection()
		{	
			VSProjectCollection projects = new VSProjectCollection();
			DTE2 vs = VisualStudioInstance;
			// Projects that CreateVSProject rejects, those with an empty name or file name, are
			// left out.
			for (int counter = 1; counter <= vs.Solution.Projects.Count; counter++)
			{	
				VSProject project = CreateVSProject(vs.Solution.Projects.Item(counter));
				if (project!=null)
					projects.Add(project);
			}
			return projects;
		}
		
		/// <summary>
		/// Add project reference to target project
		/// </summary>
		/// <param name="aReferenceToAdd">VSProject to add</param>
		/// <param name="aTarget">VSProject that recieve the new reference</param>
		public static void AddAssemblyReference(VSProject aReferenceToAdd, VSProject aTarget)
		{
			VSProject2 vsProject = GetProject(aTarget.Id).Object as VSProject2;
			vsProject.References.AddProject(GetProject(aReferenceToAdd.Id));
		}
		
		/// <summary>
		/// Check if project contains the assembly reference
		/// </summary>
		/// <param name="aProject">VSProject in current solution</param>
		/// <param name="aAssemblyName">Name of the assembly reference</param>
		/// <returns>True if reference exist</returns>
		[CLSCompliant(false)]
		public static bool AssemblyReferenceExists(VSProject2 aProject, string aAssemblyName)
		{
			foreach (Reference3 reference in aProject.References)
			{
				LogHelper.WriteLog("Compare: " + reference.Name + " --> " + aAssemblyName);
				if (string.Compare(reference.Name, aAssemblyName, true)==0)
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// Add reference to SyleTec runtime and SyleTec.Runtime to target project
		/// </summary>
		/// <param name="aTarget">Target VSProject</param>
		public static void AddSyleTecAssemblyReference(VSProject aTarget)
		{
			string name = "SyleTec";
			string runtime = "SyleTec.Runtime";
			VSProject2 vsProject = GetProject(aTarget.Id).Object as VSProject2;
			// Each reference is added only when none of that name exists, compared without regard
			// to case.
			if (!AssemblyReferenceExists(vsProject, name))
				vsProject.References.Add(name);
			if (!AssemblyReferenceExists(vsProject, runtime))
				vsProject.References.Add(runtime);
		}

		/// <summary>
		/// Add reference to aAssemblyName to target project
		/// </summary>
		/// <param name="aProject">Target VSProject</param>
		/// <param name="aAssemblyName">AssemblyName to add</param>
		public static void AddAssemblyReference(VSProject aProject, string aAssemblyName)
		{
			VSProject2 vsProject = GetProject(aProject.Id).Object as VSProject2;
			vsProject.References.Add(aAssemblyName);
		}

		/// <summary>
		/// Check if project contains the assembly reference.
		/// !!!This version uses object instead of VSProject2 as parameter!!!
		/// </summary>
		/// <param name="aProject">VSProject in current solution</param>
		/// <param name="aAssemblyName">Name of the assembly reference</param>
		/// <returns>True if reference exist</returns>
		[CLSCompliant(false)]
		public static bool AssemblyReferenceExists(object aProject, string aAssemblyName)
		{
			// aProject must be a VSProject2.
			foreach (Reference3 reference in (aProject as VSProject2).References)
			{
				if (string.Compare(reference.Name, aAssemblyName, true)==0)
					return true;
			}
			return false;
		}


		/// <summary>
		/// Add reference to aAssemblyName to target project.
		/// !!!This version uses object instead of VSProject2 as parameter!!!
		/// </summary>
		/// <param name="aProject">Target VSProject</param>
		/// <param name="aAssemblyName">AssemblyName to add</param>
		public static void AddAssemblyReference(object aProject, string aAssemblyName)
		{
			VSProject2 vsProject = aProject as VSProject2;
			vsProject.References.Add(aAssemblyName);
		}

		
		/// <summary>
		/// Get all folders in project
		/// </summary>
		/// <param name="aProjectId">Project ID containing the interessted folders</param>
		/// <returns>VSProjectFolderCollection</returns>
		public static VSProjectFolderCollection GetProjectFolderCollection(string aProjectId)
		{
			return GetProjectFolderCollection(aProjectId, false);
		}

		/// <summary>
		/// Get all folders in project
		/// </summary>
		/// <param name="aProjectId">Project ID containing the interessted folders</param>
		/// <param name="aIncludeSystemFolders">Include any folders like Properties and Web Reference</param>
		/// <returns>VSProjectFolderCollection</returns>
		public static VSProjectFolderCollection GetProjectFolderCollection(string aProjectId, bool aIncludeSystemFolders)
		{
			DTE2 vs = VisualStudioInstance;
			VSProjectFolderCollection folders = new VSProjectFolderCollection();
			EnvDTE.Project project = GetProject(aProjectId);
			LogHelper.WriteLog("Get folders for: " + project.Name);
			// DTE collections are 1-based. Only top-level physical folders are listed, and
			// Properties and Web References are skipped, ignoring case, unless
			// aIncludeSystemFolders is set.
			for (int counter = 1; counter <= project.ProjectItems.Count; counter++)
			{
				if (project.ProjectItems.Item(counter).Kind == Constants.vsProjectItemKindPhysicalFolder)
				{
					if (!aIncludeSystemFolders && (string.Compare(project.ProjectItems.Item(counter).Name, "Properties", true)==0 || string.Compare(project.ProjectItems.Item(counter).Name, "Web References", true)==0))
						continue;
					folders.Add(new VSProjectFolder(project.ProjectItems.Item(counter).Name));
				}
			}
			return folders;
		}
		
		/// <summary>
		/// Check of folder does exists in project
		/// </summary>
		/// <param name="aProjectId">ProjectID of project to search in</param>
		/// <param name="aFolder">Folder name to search for</param>
		/// <returns>True if found</returns>
		public static bool ProjectFolderExists(string aProjectId, string aFolder)
		{
			// An empty or null folder means the project root, which always exists. Any exception,
			// such as an unknown project, gives false.
			if (string.IsNullOrEmpty(aFolder))
				return true;
			try
			{
				return GetProjectFolder(aProjectId, aFolder) != null;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Check of project with ID exists
		/// </summary>
		/// <param name="aProjectId">ProjectID of projec</param>
		/// <returns>True if found</returns>
		public static bool ProjectExists(string aProjectId)
		{
			try
			{
				GetProject(aProjectId);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Check if file exists in a project
		/// </summary>
		/// <param name="aProjectId">Project to search for</param>
		/// <param name="aFileName">Filename to find</param>
		/// <param name="aFolderName">Folder in project to search in </param>
		/// <returns>True if file found in project</returns>
		public static bool FileExistsInProject(string aProjectId, string aFileName, string aFolderName)
		{
			// Only direct children of the folder or root are checked, and names are compared with
			// case.
			if (!ProjectExists(aProjectId) || !ProjectFolderExists(aProjectId, aFolderName))
				return false;
			ProjectItems items;
			if (string.IsNullOrEmpty(aFolderName))
				items = GetProject(aProjectId).ProjectItems;
			else
				items = GetProjectFolder(aProjectId, aFolderName).ProjectItems;
			foreach (ProjectItem pi in items)
			{
				if (pi.Kind == Constants.vsProjectItemKindPhysicalFile && pi.Name!=null && string.Compare(pi.Name, aFileName)==0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Checks if given folder exists in project
		/// </summary>
		/// <param name="aProjectId">Project to look in</param>
		/// <param name="aFolderName">Folder to look for</param>
		/// <returns></returns>
		public static bool FolderExistsInProject(string aProjectId, string aFolderName)
		{
			// Unlike ProjectFolderExists, an unknown project throws here instead of giving false.
			return GetProjectFolder(aProjectId, aFolderName)!=null;
		}

		/// <summary>
		/// Create folder in project
		/// </summary>
		/// <param name="aProjectId">Project to create folder in</param>
		/// <param name="aFolderName">Folder to create</param>
		/// <returns></returns>
		public static bool CreateProjectFolder(string aProjectId, string aFolderName)
		{
			// True only when a new top-level folder was added. An empty name or an existing folder
			// gives false.
			if (!string.IsNullOrEmpty(aFolderName))
			{
				if (!FolderExistsInProject(aProjectId, aFolderName))
				{
					GetProject(aProjectId).ProjectItems.AddFolder(aFolderName, "");
					return true;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Reference to current open document
		/// </summary>
		[CLSCompliant(false)]
		public static Document ActiveDocument
		{
			get
			{
				DTE2 vs = VisualStudioInstance;
				return vs.ActiveDocument as Document;
			}
		}

		/// <summary>
		/// Removes a file from target project
		/// </summary>
		/// <param name="aProjectId">Project containing file to remove</param>
		/// <param name="aFileName">File to remove</param>
		/// <param name="aFolderName">Folder containing file to remove.
		/// Leave it blank or null to search file in root</param>
		/// <returns></returns>
		public static bool RemoveFileFromProject(string aProjectId, string aFileName, string aFolderName)
		{
			ProjectItems items;
			// Null throws, but an empty folder name means the root. Only the first match is
			// deleted, and ProjectItem.Delete also removes the file from storage.
			if (aFileName == null)
				throw new ArgumentNullException("aFileName");
			if (aFolderName == null)
				throw new ArgumentNullException("aFolderName");
			if (string.IsNullOrEmpty(aFolderName))
				items = GetProject(aProjectId).ProjectItems;
			else if (FolderExistsInProject(aProjectId, aFolderName))
				items = GetProjectFolder(aProjectId, aFolderName).ProjectItems;
			else
				return false;

			foreach (ProjectItem pi in items)
			{
				if (pi.Kind == Constants.vsProjectItemKindPhysicalFile && string.Compare(pi.Name, aFileName)==0)
				{
					pi.Delete();
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Adds a file to project.
		/// Use Helper classes to automatically insert code into your project.
		/// </summary>
		/// <param name="aFileName">File to add</param>
		/// <param name="aFolderName">Folder containig the file.
		/// Leave it blank or null to search file in root</param>
		/// <returns></returns>
		public static bool AddFileToProject(string aProjectId, string aFileName, string aFolderName)
		{
			if (aFileName == null)
				throw new ArgumentNullException("aFileName");
			if (aFolderName == null)
				throw new ArgumentNullException("aFolderName");
			if (FileExistsInProject(aProjectId, aFileName, aFolderName))
				return false;
			// A whitespace-only folder name is treated as the root.
			if (string.IsNullOrEmpty(aFolderName) || string.Compare(aFolderName.Trim(), "")==0)
				GetProject(aProjectId).ProjectItems.AddFromFile(aFileName);
			else
				GetProjectFolder(aProjectId, aFolderName).ProjectItems.AddFromFile(aFileName);

			return true;
		}
		/// <summary>
		/// Saves the current file that are active in Visual Studio IDE
		/// </summary>
		/// <returns>True if successfull</returns>
		public static bool SaveActiveDocument()
		{
			Document doc = ActiveDocument;
			// Saves in place under the document's own path; with no active document this throws.
			return doc.Save(doc.FullName)==vsSaveStatus.vsSaveSucceeded;
		}

		/// <summary>
		/// Retrives the text from current documentfile that are active in Visual Studio IDE
		/// </summary>
		/// <returns>StringCollection with text in file (each line in different item)</returns>
		public static StringCollection TextFromActiveDocument
		{
			get
			{
				StringCollection strings = new StringCollection();
				// Reads the saved file, not the editor buffer, so unsaved edits are not included.
				// ReadLine drops the line terminators.
				StreamReader sr = new StreamReader(ActiveDocument.FullName);
				string data = "";
				while ((data =sr.ReadLine())!=null)
					strings.Add(data);
				sr.Close();
				return strings;
			}
		}		

		/// <summary>
		/// Replace all occurences of aOldText with aNewText in current documentfile
		/// that are active in Visual Studio IDE.
		/// Does not do anything if aOldText is similar to aNewText
		/// </summary>
		/// <param name="aNewText">New text to place</param>
		public static void RewriteActiveDocument(string aNewText)
		{
			// The old text comes from the file on disk, while ReplaceText works on the open
			// document.
			RewriteActiveDocument(TextFromActiveDocument.Text, aNewText);
		}

		/// <summary>
		/// Replace all occurences of aOldText with aNewText in current documentfile
		/// that are active in Visual Studio IDE.
		/// Does not do anything if aOldText is similar to aNewText
		/// </summary>
		/// <param name="aOldText">Text to replace</param>
		/// <param name="aNewText">New text to place</param>
		public static void RewriteActiveDocument(string aOldText, string aNewText)
		{
			if (aOldText!=aNewText)
			{
				LogHelper.WriteLog("aOldText != aNewText");
				LogHelper.WriteLog("Length1: " + aOldText.Length.ToString());
				LogHelper.WriteLog("Length2:" + aNewText.Length.ToString());
				Document doc = ActiveDocument;
				string error = "";
				// Two attempts. After a failure the file is opened in code and designer view
				// before retrying. A second failure throws with the last message.
				for (int counter = 0; counter < 2; counter++)
				{
					try
					{
						LogHelper.WriteLog("Document name: " + doc.Name);
						LogHelper.WriteLog("Document path: " + doc.Path);
						LogHelper.WriteLog("Document type: " + doc.Type);
						LogHelper.WriteLog("Old text: " + aOldText);
						LogHelper.WriteLog("New text: " + aNewText);
						// FromStart searches the whole document, and MatchInHiddenText includes
						// collapsed regions. A false result is only logged, not thrown.
						if (!doc.ReplaceText(aOldText, aNewText, (int)(vsFindOptions.vsFindOptionsFromStart | vsFindOptions.vsFindOptionsMatchInHiddenText)))
							LogHelper.WriteLog("Rewrite geeft false");
						return; //break out if all went ok
					}
					catch (Exception e)
					{
						LogHelper.WriteLog(e.Message);
						DTE2 vs = VisualStudioInstance;
						//Open doc
						vs.ItemOperations.OpenFile(doc.FullName, Constants.vsViewKindCode);
						vs.ItemOperations.OpenFile(doc.FullName, Constants.vsViewKindDesigner);
						error = e.Message;
						//retry
					}
				}
				throw new SyleTecException("ReplaceText: " + error);
			}
			else
				LogHelper.WriteLog("Replace canceld aOld and aNew are same");
		}
		#endregion Visual Studio Specific
		
		#region Private helpers
		
		private static bool DocumentHasProjectItem(Document aDocument)
		{
			// Any exception from reading ProjectItem, including one from a null document, gives
			// false.
			try
			{
				ProjectItem pi = aDocument.ProjectItem;
				return true;
			}
			catch
			{
				return false;
			}
		}
		
		private static bool ItemsHasParentProject(ProjectItem aItem)
		{
			// Any exception from reading ContainingProject gives false.
			try
			{
				EnvDTE.Project project = aItem.ContainingProject;
				return true;
			}
			catch
			{
				return false;
			}
		}
		
		
		private static VSProject CreateVSProject(EnvDTE.Project aProject)
		{
			string assemblyName = "";
			// Projects without a name or file name give null.
			if (!string.IsNullOrEmpty(aProject.Name) && !string.IsNullOrEmpty(aProject.FileName)) // empty name is correct with web projects
			{
				// AssemblyName is read only when the project exposes it; otherwise it stays empty.
				if (aProject.Properties!=null && PropertyExists(aProject, "AssemblyName"))
					assemblyName = aProject.Properties.Item("AssemblyName").Value.ToString();
				else
					assemblyName = "";
				return new VSProject(aProject.UniqueName, aProject.Name, aProject.FileName, assemblyName);
			}
			return null;
			
		}
		private static ProjectItem GetProjectFolder(string aProjectID, string aFolderName)
		{
			EnvDTE.Project project = GetProject(aProjectID);
			for (int counter = 1; counter <= project.ProjectItems.Count; counter++)
			{
				ProjectItem pi = project.ProjectItems.Item(counter);
				// Top-level folders only, matched with case. Gives null when absent, and an
				// unknown project throws.
				if (pi.Kind == Constants.vsProjectItemKindPhysicalFolder && string.Compare(pi.Name, aFolderName)==0)
				{
					return pi;
				}
			}
			return null;
		}
		#endregion Private helpers
	}
}
