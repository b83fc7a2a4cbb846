/*
 * Holds a query parameter name with an optional field name and table name. The three constructors
 * fill progressively more values, leaving the rest null, and every value stays settable
 * afterwards.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

using SyleTec.Runtime.Database;

namespace SyleTec.Runtime.Database
{
    public class QueryParameter
    {
        private string tableName; 
        private string fieldName; 
        private string parameterName;

        /// <summary>
        /// Only the parameter name is set; TableName and FieldName stay null until assigned.
        /// </summary>
        public QueryParameter(string aParameterName)
        {
            parameterName = aParameterName;
        }

        public QueryParameter(string aParameterName, string aFieldName)
        {
            fieldName = aFieldName;
            parameterName = aParameterName;
        }
        
        public QueryParameter(string aParameterName, string aFieldName, string aTableName)
        {
            tableName = aTableName;
            fieldName = aFieldName;
            parameterName = aParameterName;
        }

        public string TableName
        {
            get { return this.tableName; }
            set { this.tableName = value; }
        }

        public string FieldName
        {
            get { return this.fieldName; }
            set { this.fieldName = value; }
        }

        public string ParameterName
        {
            get { return this.parameterName; }
            set { this.parameterName = value; }
        }

    }

    /// <summary>
    /// Adds nothing to List&lt;QueryParameter&gt;, so duplicate and null entries are accepted.
    /// </summary>
    public class QueryParameterCollection : List<QueryParameter> 
	{

	}
}
