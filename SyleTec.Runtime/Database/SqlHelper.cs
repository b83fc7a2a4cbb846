using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using SyleTec.Runtime.Classes;

namespace SyleTec.Runtime.Database
{
	/// <summary>
	/// ignoreList is instance state rebuilt by every GetParameters call, so one instance must not
	/// run two calls at once.
	/// </summary>
	public class SqlHelper
	{
		private SyleTec.Runtime.Classes.StringCollection ignoreList = new SyleTec.Runtime.Classes.StringCollection();
		/// <summary>
		/// ASCII bounds for IsValidNameCharacter; letters outside a-z and A-Z never count.
		/// </summary>
		private int index_a = Convert.ToInt32('a');
		private int index_A = Convert.ToInt32('A');
		private int index_z = Convert.ToInt32('z');
		private int index_Z = Convert.ToInt32('Z');
		private int index_0 = Convert.ToInt32('0');
		private int index_9 = Convert.ToInt32('9');

		/*** constructor *************************************************/

		public SqlHelper()
		{
			this.ignoreList = new SyleTec.Runtime.Classes.StringCollection();
		}



		/*** public static methods *************************************************/

		/// <summary>
		/// It will create a sql statement for the UPDATE command that
		/// can be invoked on IDbConnection or can be added to a query.
		/// </summary>
		/// <param name="aParameters">parameters that needs to be used in update query.</param>
		/// <returns></returns>
		public static string ParametersUpdateString (SqlParamCollection aParameters)
		{
			// Builds "[col] = @name" pairs where col is the parameter name minus its first
			// character: @Id, @Name gives "[Id] = @Id, [Name] = @Name". No parameters give "", and
			// an empty name throws in Substring.
			StringBuilder sb;
			int i;

			if (aParameters == null)
				throw new ArgumentNullException("aParameters");

			sb = new StringBuilder("");

			for (i = 0; i < aParameters.Count; i ++)
			{
				if (i == 0)
					sb.Append(String.Format("[{0}] = {1}",
						aParameters[i].ParameterName.Substring(1),
						aParameters[i].ParameterName));
				else
					sb.Append(String.Format(", [{0}] = {1}",
						aParameters[i].ParameterName.Substring(1),
						aParameters[i].ParameterName));	
			}

			return sb.ToString();
		}

		public static string ParametersKeyUpdateString (SqlParamCollection aParameters, SqlParamCollection aExisting)
		{
			StringBuilder sb;
			int i;

			if (aParameters == null)
				throw new ArgumentNullException("aParameters");

			sb = new StringBuilder("");

			for (i = 0; i < aParameters.Count; i ++)
			{
				if (i == 0)
					sb.Append(String.Format("([{0}] = {1})",
						aParameters[i].ParameterName.Substring(1),
						CreateParametersName(aParameters[i], aExisting)));
				else
					sb.Append(String.Format(" AND ([{0}] = {1})",
						aParameters[i].ParameterName.Substring(1),
						CreateParametersName(aParameters[i], aExisting)));
			}

			return sb.ToString();
		}

		public static string CreateParametersName(DbParameter aParameter, SqlParamCollection aExisting)
		{
			int index;
			string pn;
	
			if (aParameter == null)
				throw new ArgumentNullException("aParameter");

			if (aExisting == null)
				return aParameter.ParameterName;

			if (aExisting.IndexOf(aParameter.ParameterName) > -1)
			{
				index = 0;
				pn = aParameter.ParameterName + index.ToString();

				while (aExisting.IndexOf(pn) > -1)
				{
					index ++;
					pn = aParameter.ParameterName + index.ToString();
				}

				aParameter.ParameterName = pn;
				return pn;
			}
			else
				return aParameter.ParameterName;
		}

		/*** converters ************************************************/ 

		/// <summary>
		/// This method converts a collection of parameters to a comma separated string.
		/// </summary>
		/// <param name="aParameters">Parameter collection that needs to be converted to a list of parameters in a string.</param>
		/// <param name="aIncBrackets">Inc/Exc brackets [param1]</param>
		/// <returns>A comma separated string of input parameters.</returns>
		public static string ParametersToCommaString(SqlParamCollection aParameters, bool aIncBrackets)
		{
			// Names keep their @, so with brackets the result is "[@Id], [@Name]".
			StringBuilder sb;
			int i;

			if (aParameters == null)
				throw new ArgumentNullException("aParameters");

			sb = new StringBuilder("");

			for (i = 0; i < aParameters.Count; i++)
			{
				if (i == 0)
				{
					if (aIncBrackets)
						sb.Append(String.Format("[{0}]", aParameters[i].ParameterName));
					else
						sb.Append(aParameters[i].ParameterName);
				}
				else
				{
					if (aIncBrackets)
						sb.Append(String.Format(", [{0}]", aParameters[i].ParameterName));
					else
						sb.Append(String.Format(", {0}", aParameters[i].ParameterName));
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// All of aParams1, then all of aParams2; duplicate names are not filtered.
		/// </summary>
		public static SqlParamCollection CombineParameters (SqlParamCollection aParams1, SqlParamCollection aParams2)
		{
			if (aParams1 == null)
				throw new ArgumentNullException("aParams1");
			if (aParams2 == null)
				throw new ArgumentNullException("aParams2");

			SqlParamCollection c = new SqlParamCollection();

			foreach (SqlParameter item in aParams1)
				c.Add(item);

			foreach (SqlParameter item in aParams2)
				c.Add(item);

			return c;
		}


		/*** public methods *************************************************/

		public string GetTableToUpdate(string aSql)
		{
			// Returns the first run of name characters after the first " FROM ", matched
			// case-insensitively: "SELECT * FROM Orders WHERE" gives "Orders". A dot or bracket
			// ends the run, and no FROM gives "".
			StringBuilder tableName;
			int index;
			int counter;
			string sql;

			//check for null
			if (aSql == null)
				throw new System.ArgumentNullException("aSql");

			tableName = new StringBuilder("");
			index = -1;

			//replace traps
			sql = aSql.Replace("\n", " ").Replace("\t", " ");

			//find table name
			index = sql.ToUpper().IndexOf(" FROM ");

			if (index != -1)
			{
				// Skips the six characters of " FROM ".
				index = index + 6;

				for (counter = index; counter < sql.Length; counter ++)
					if (IsValidNameCharacter(sql[counter]))
						tableName.Append(sql[counter]);
					else if (tableName.Length > 0)
						break;
			}

			return tableName.ToString();
		}

		/*** public static tools *************************************************/

		public static bool ParametersNeedsMerge(SqlParamCollection aNew, SqlParamCollection aOld)
		{
			// Compares names only; types and values are ignored. Null arguments throw.
			if (aNew.Count != aOld.Count)
				return true;
			else
			{
				foreach (SqlParameter p in aNew)
				{
					if (aOld.IndexOf(p.ParameterName) == -1)
						return true;
				}
				return false;
			}
		}

		public static void MergeParameters(SqlParamCollection aNew, SqlParamCollection aOldAndTarget)
		{
			foreach (SqlParameter p in aOldAndTarget)
			{
				int index = aNew.IndexOf(p.ParameterName);
				if (index > -1)
					aNew[index] = p;
			}

			aOldAndTarget.Clear();

			foreach (SqlParameter p in aNew)
				aOldAndTarget.Add(p);
		}


		/// <summary>
		/// This function will auto find all parameters in the input string
		/// that has a prefix of '@' and will assign it to its internall parameter list.
		/// </summary>
		/// <param name="aParameters">A list that you would like to be filled with all parameters found in the sql string.</param>
		/// <param name="aSql">Sql query string that needs to be search for all parameters.</param>
		public bool GetParameters(IList aParameters, string aSql)
		{
			// Overload without ignored parameters.
			return GetParameters(aParameters, aSql, null);
		}


		/// <summary>
		/// This function will auto find all parameters in the input string
		/// that has a prefix of '@' and will assign it to its internall parameter list.
		/// </summary>
		/// <param name="aParameters">A list that you would like to be filled with all parameters found in the sql string.</param>
		/// <param name="aSql">Sql query string that needs to be search for all parameters.</param>
		public bool GetParameters(IList aParameters, string aSql, SqlParamCollection aIgnoreParams )
		{
			//check to see if input sql string is not null
			if( aSql == null )
				throw new System.ArgumentNullException( "aSql" );

			//reset all flags
			ResetIgnoreList( aIgnoreParams );

			//sql = temp string containing input sql with special characters removed
			string sql = aSql.Replace( "\n", " " ).Replace( "\r", " " ).Replace( "\t", " " );

			//queryParamList = temporary list holding all detected parameters
			QueryParameterCollection queryParamList = new QueryParameterCollection();

			// Every '@' is tried; DefineParameter rejects @@ variables, declared names and
			// repeats. The result is always true.
			int index = -1; 	//index of parameter sign '@' inside sql string is defaulted to -1
			while( ( index = sql.IndexOf( "@", index + 1 ) ) > -1 )
			{
				QueryParameter qp = this.DefineParameter( index, sql );
				if( qp != null )
					queryParamList.Add( qp );
			}

			//fill input parameter collection with detected parameters.
			FillParametersList( aParameters, queryParamList );

			return true;
		}

		
		/*** private methods *************************************************/

		/// <summary>
		/// ResetIgnoreList clears the local list of parameters that
		/// was used to ignore as parameter, then adds all parameters
		/// in the input list to the local list. It is uces with GetParametrs function.
		/// </summary>
		/// <param name="aIgnoreList">A list of parameters that needs to be ignored as a valid parameter by GetParameters function.</param>
		private void ResetIgnoreList( SqlParamCollection aIgnoreList )
		{
			//clear local list of ingored parameters
			this.ignoreList.Clear();

			//check if the input ignored list is not null then add it to local list
			if( aIgnoreList != null )
				foreach( SqlParameter param in aIgnoreList )
					this.ignoreList.Add( param.ParameterName );
		}


		/// <summary>
		/// The function will create parameters in the target list and assign it a null value.
		/// </summary>
		/// <param name="aTargetParams">Target list of parameters that needs to be filled.</param>
		/// <param name="aSourceParams">Source list of parameters that will be used to create parameters in the target list.</param>
		private static void FillParametersList(IList aTargetParams, QueryParameterCollection aSourceParams)
		{
			// The target is cleared first; each found name becomes a Variant parameter with no
			// value.
			aTargetParams.Clear();
			foreach(QueryParameter item in  aSourceParams)
				aTargetParams.Add(new SqlParameter(item.ParameterName, SqlDbType.Variant));
		}


		/// <summary>
		/// The function will return true if in input character is a valid character for
		/// a parameter name. The valid value can start with '@', and contains only a-z, A-Z, 0-9 and '_'.
		/// </summary>
		/// <param name="aValue">Character that requires to be tested.</param>
		/// <returns>if input character is a valid character for a parameter name return true.</returns>
		private bool IsValidNameCharacter(Char aValue)
		{
			// '@' counts as a name character. GetTableToUpdate uses the same test, so '@' can
			// appear in a table name it returns.
			int intVal = Convert.ToInt32(aValue);
			return ( intVal >= this.index_a && intVal <= this.index_z ) ||
					( intVal >= this.index_A && intVal <= this.index_Z ) ||
					( intVal >= this.index_0 && intVal <= this.index_9 ) ||
					Convert.ToString(aValue) == "@" || Convert.ToString(aValue) == "_";
		}

		/*
		 * returns one string starting in aStartIndex until a ' ' is found
		 */
		private static string GetToken(string aSql, int aStartIndex)
		{
			// Only a space ends the token; callers have already turned tabs and newlines into
			// spaces.
			StringBuilder result = new StringBuilder("");

			for (int i = aStartIndex; i < aSql.Length; i ++)
			{
				char letter = aSql[i];
				if (string.Compare(letter.ToString(), " ") == 0)
					break;
				else
					result.Append(aSql[i]);
			}

			return result.ToString();
		}

		private static int GetStartIndexOfPreviousToken(string aSql, int aStartIndex)
		{
			// Skips spaces directly before aStartIndex, then returns where the preceding word
			// starts: in "DECLARE @x" with aStartIndex 8 it returns 0. -1 means only spaces
			// precede.
			bool firstLoop = true;

			for (int i = aStartIndex - 1; i >= 0 ; i --)
			{
				char c = aSql[i];

				if (c.ToString() == " ")
				{
					if (!firstLoop)
						return i + 1;
				}
				else
				{
					firstLoop = false;

					if (i == 0)
						return i;
				}
			}

			return -1;
		}

		private static bool InDeclareStatement(int aStartIndex, string aSql)
		{
			// True only when a space precedes the '@' and the word before it is exactly "DECLARE",
			// case-sensitive. In "DECLARE @a int, @b int" only @a counts.
			bool inDeclareStatement = 
				aSql.Length > aStartIndex && 
				aStartIndex > 0 && 
				aSql[aStartIndex - 1].ToString() == " ";
			
			if (inDeclareStatement)
			{
				int tokenIndex = GetStartIndexOfPreviousToken(aSql, aStartIndex);

				inDeclareStatement = tokenIndex > -1;

				if (inDeclareStatement)
					inDeclareStatement = string.Compare(GetToken(aSql, tokenIndex), "DECLARE", false) == 0;
			}

			return inDeclareStatement;
		}
		/// <summary>
		/// This function will define a parameter based on the starting
		/// index of the parameter character '@'.
		/// </summary>
		/// <param name="aStartIndex">'@' character index.</param>
		/// <param name="aSql">SQL query string that is been parsed and parameters are extracted.</param>
		/// <returns>In the case of detected parameter a QueryParameter Object otherwise null.</returns>
		private QueryParameter DefineParameter(int aStartIndex, string aSql)
		{
			StringBuilder sb = new StringBuilder("");
			int index;
			string param;
			bool inDeclareStatement;
			bool localVar;
			bool ignoredParam;

			//return null if start index is equal to length of input sql string 
			if (aStartIndex == aSql.Length)
				return null;

			//return null if parameter character detected is part of a @@ variable (e.g. @@ROWCOUNT).
			if ((aStartIndex > 0 && string.Compare(Convert.ToString(aSql[aStartIndex - 1]), "@") == 0) ||
				(aStartIndex + 1 < aSql.Length && string.Compare(Convert.ToString(aSql[aStartIndex + 1]), "@") == 0))
				return null;
		
			//extract parameter name.	
			index = aStartIndex;
			// The scan starts on the '@' itself, so the name keeps its prefix.
			while (index < aSql.Length && this.IsValidNameCharacter(aSql[index]))
			{
				sb.Append(aSql[index]);
				index++;
			}
			param = sb.ToString();

			inDeclareStatement = InDeclareStatement(aStartIndex, aSql);
			// A bare '@' followed by a non-name character is never a parameter.
			localVar = string.IsNullOrEmpty(param) || string.Compare(param, "@") == 0;
			ignoredParam = this.ignoreList.IndexOf( param ) > -1;
			
			//return null if parameter character detected is part of a sql declaration statement.
			if (inDeclareStatement && !localVar)
			{
				// Declared names join ignoreList, so later uses are not reported; a use that
				// appears before its DECLARE has already been returned.
				if( !ignoredParam )
					this.ignoreList.Add( param );
				return null;
			}
			else if( !localVar && !inDeclareStatement && !ignoredParam )
			{
				// Recording the name makes each parameter come back once, however often it
				// appears.
				this.ignoreList.Add( param );
				return new QueryParameter( param );
			}
			else
				return null;
		}
	} //SqlHelper
}
