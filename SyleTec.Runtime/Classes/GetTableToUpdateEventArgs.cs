/*
 * Event data carrying a table name that handlers may read and replace through the settable
 * TableName property.
 */
using System;
using SyleTec.Runtime.Classes;

namespace SyleTec.Runtime.Classes
{
	public class GetTableToUpdateEventArgs : EventArgs
	{
		private string tableName;

		public GetTableToUpdateEventArgs(string aTableName)
		{
			this.tableName = aTableName;
		}

		public string TableName
		{
			get { return this.tableName; }
			set { this.tableName = value; }
		}
	}
}
