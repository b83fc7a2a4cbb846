/*
 * Adds four settable per-property flags to MasterClassProperty: key, automatic key sync, skip on
 * update and read-only target. All of them start false, and the class only stores them.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Database;
using SyleTec.Runtime.Utils;

namespace SyleTec.Runtime.Classes
{
    // Extending MasterClassProperty used by dataprovider
	public class ClassProperty : MasterClassProperty
	{
		/// <summary>
		/// These flags share their names with the key, ignore-update, read-only and auto-sync-key
		/// arguments that the member info constructors take.
		/// </summary>
		private bool isKey;
		private bool ignoreUpdate;
		private bool targetIsReadOnly;
        private bool autoSyncKey = false;

		public bool IsKey
		{
			get { return this.isKey; }
			set { this.isKey = value; }
		}
        public bool AutoSyncKey
        {
            get { return this.autoSyncKey; }
            set { this.autoSyncKey = value; }
        }
		public bool IgnoreUpdate
		{
			get { return this.ignoreUpdate; }
			set { this.ignoreUpdate = value; }
		}
		public bool TargetIsReadOnly
		{
			get { return this.targetIsReadOnly; }
			set { this.targetIsReadOnly = value; }
		}

	}
}
