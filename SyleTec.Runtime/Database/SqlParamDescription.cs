/*
 * Converts between SQL parameter collections and a serializable list of name and type pairs.
 * InitializeCollection copies from live parameters, and FillParameterCollection builds new
 * SqlParameter objects from the descriptions. Values, sizes and directions are not carried in
 * either direction.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;

using SyleTec.Runtime.Database;

namespace SyleTec.Runtime.Database
{
	[Serializable]
	public sealed class SqlParamDescription
	{
		private SqlDbType dbType;
		private string paramName = "";

		public SqlParamDescription(string aParameterName, SqlDbType aSqlDBType)
		{
			this.paramName = aParameterName;
			this.dbType = aSqlDBType;
		}

		public SqlDbType DBType
		{
			get { return this.dbType; }
			set { this.dbType = value; }
		}

		public string ParamName
		{
			get { return this.paramName; }
			set { this.paramName = value; }
		}
	}

	[Serializable]
	public class SqlParamDescriptionCollection : List<SqlParamDescription>
	{
		public void FillParameterCollection(SqlParamCollection aTarget)
		{
			// Clearing first means the target ends up with exactly the described parameters, with
			// no leftovers from earlier fills.
			aTarget.Clear();
			foreach (SqlParamDescription lDescription in this)
				aTarget.Add(new SqlParameter(lDescription.ParamName, lDescription.DBType));
		}

		public void InitializeCollection(SqlParamCollection aParameters)
		{
			this.Clear();
			foreach (SqlParameter lParameter in aParameters)
				Add(new SqlParamDescription(lParameter.ParameterName, lParameter.SqlDbType));
		}
	}
}
