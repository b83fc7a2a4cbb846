using System;
using System.Data;

using SyleTec.Runtime.Classes;

namespace SyleTec.Runtime.Database
{
    public sealed class SqlBuilder
    {
        private SqlBuilder()
        {

        }

        /// <summary>
        /// Example: table T with columns Id (key, not null) and Name (NVarChar, length 50,
        /// nullable) gives, in order: the header comment, "CREATE TABLE [T]", "(", "\t[Id]
        /// [&lt;type&gt;] NOT NULL,", "\t[Name] [&lt;type&gt;] (50) NULL" and ") ON [PRIMARY]". The
        /// key block then adds the Id entry.
        /// </summary>
        public static StringCollection CreateTableSql(string aTableName, SqlTableColumnCollection aColumns)
        {
            // Only aColumns is checked. A null aTableName gives "[]", because String.Format writes
            // null arguments as empty text.
            if(aColumns== null)
                throw new ArgumentNullException("aColumns");

            StringCollection result = new StringCollection();

            StartTableCommand(aTableName, result);

            // The index test leaves the final column without a trailing comma. An empty column
            // list puts "(" directly before the closing line.
            for(int i=0;i<aColumns.Count;i++)
            {
                result.Add(CreateColumnCommand(aColumns[i], i == (aColumns.Count - 1)));
            }

            EndTableCommand(result);

            // The key block goes after the table statement because it alters the table that
            // statement creates.
            CreatePrimaryKeys(result, aColumns, aTableName);

            return result;
        }

        /// <summary>
        /// Doubling ']' keeps a name inside its brackets. For example, a]b becomes [a]]b] and does
        /// not close early.
        /// </summary>
        private static string QuoteName(string aName)
        {
            return (aName == null) ? aName : aName.Replace("]", "]]");
        }

        private static string CommentText(string aText)
        {
            return (aText == null) ? aText : aText.Replace("*/", "* /");
        }

        private static void StartTableCommand(string aTableName, StringCollection aTarget)
        {
            aTarget.Add(String.Format("/* Defenition for '{0}'*/", CommentText(aTableName)));
              aTarget.Add(String.Format("CREATE TABLE [{0}]", QuoteName(aTableName)));
            aTarget.Add("(");
        }

        private static void EndTableCommand(StringCollection aTarget)
        {
            aTarget.Add(") ON [PRIMARY]");
        }

        private static string CreateColumnCommand(SqlTableColumn aColumn, bool aIsLast)
        {
            bool variableLength = false;
            string result = "";

            // Only NVarChar, NChar, Char and VarChar get a length in parentheses. NText and every
            // other type leave variableLength false, because the switch has no default case.
            switch(TriangleDBTypeCollection.GetSqlDBType(aColumn.DBTypeId))
            {
                case SqlDbType.NVarChar:
                    variableLength = true;
                    break;
                case SqlDbType.NChar:
                    variableLength = true;
                    break;
                case SqlDbType.Char:
                    variableLength = true;
                    break;
                case SqlDbType.VarChar:
                    variableLength = true;
                    break;
                case SqlDbType.NText:
                    variableLength = false;
                    break;
            }

            if(variableLength)
            {
                // For example, Name with length 50 and AllowNull true gives "\t[Name] [<type>]
                // (50) NULL".
                result = String.Format("\t[{0}] [{1}] ({2}) {3}", QuoteName(aColumn.Name), 
                                                              TriangleDBTypeCollection.GetDBTypeDescription(aColumn.DBTypeId), 
                                                              aColumn.Length, 
                                                              GetNullText(aColumn.AllowNull));
            }
            else
                result = String.Format("\t[{0}] [{1}] {2}", QuoteName(aColumn.Name), 
                                                                TriangleDBTypeCollection.GetDBTypeDescription(aColumn.DBTypeId), 
                                                                GetNullText(aColumn.AllowNull));


            return(aIsLast) ? result : String.Format("{0},", result);

        }

        private static string GetNullText(bool aAllowNull)
        {
            return (aAllowNull) ? "NULL" : "NOT NULL";
        }

        private static SqlTableColumnCollection GetPrimaryKeyColumns(SqlTableColumnCollection aColumns)
        {
            SqlTableColumnCollection result = new SqlTableColumnCollection();

            foreach(SqlTableColumn column in aColumns)
            {
                if(column.PrimaryKey)
                    result.Add(column);
            }

            return result;
        }
        private static void StartPrimaryKeyCommand(StringCollection aTarget, string aTableName)
        {
            aTarget.Add("");
            aTarget.Add(String.Format("/* Primary key for '{0}'*/", CommentText(aTableName)));
              aTarget.Add(String.Format("ALTER TABLE [dbo].[{0}] ADD", QuoteName(aTableName)));
            // The constraint is named PK_ followed by the table name, so table T gives PK_T.
            aTarget.Add(String.Format("\tCONSTRAINT [PK_{0}] PRIMARY KEY  CLUSTERED", QuoteName(aTableName)));
            aTarget.Add("\t(");     
        }



        /// <summary>
        /// The same comma rule as for columns applies: every key entry except the last ends with
        /// ','.
        /// </summary>
        private static string CreatePrimaryKeyEntry(SqlTableColumn aColumn, bool aIsLast)
        {
            if(aIsLast)
                return String.Format("\t\t[{0}]", QuoteName(aColumn.Name));
            else
                return String.Format("\t\t[{0}],", QuoteName(aColumn.Name));
        }

        private static void EndPrimaryKeyCommand(StringCollection aTarget)
        {
            aTarget.Add("\t) ON [PRIMARY]");

        }

        /// <summary>
        /// Key columns keep their order from aColumns. With no key columns nothing is appended, not
        /// even the blank separator line.
        /// </summary>
        private static void CreatePrimaryKeys(StringCollection aTarget, SqlTableColumnCollection aColumns, string aTableName)
        {
            SqlTableColumnCollection primaryKeys = GetPrimaryKeyColumns(aColumns);

            if(primaryKeys.Count > 0)
            {
                StartPrimaryKeyCommand(aTarget, aTableName);
                for(int i=0;i<primaryKeys.Count;i++)
                {
                    aTarget.Add(CreatePrimaryKeyEntry(primaryKeys[i], i==(primaryKeys.Count-1)));
                }
                EndPrimaryKeyCommand(aTarget);
            }

        }
    }

}
