/*
 * Runs SQL text against a SqlConnection in four ways: as a data reader, as a filled DataSet with
 * optional parameters, as a non-query, or as a compile-only check. The DataSet and non-query
 * helpers open the connection themselves and close it in a finally block, so the connection must
 * be closed on entry. The check opens the connection only when it is closed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Windows.Forms;

using SyleTec.Runtime.Database;
using SyleTec.Runtime.Classes;

namespace SyleTec.Runtime.Utils
{
	// *** Summary
	// Helper class for working with a MS SQLDatabase
	//
	public sealed class DBHelper
	{
		private DBHelper()
		{ 
		}

		public static SqlDataReader ExecuteCmdReader(string aSql, SqlConnection aConnection)
		{
			SqlCommand lCommand;

			lCommand = new SqlCommand(aSql, aConnection);
			try
			{
				lCommand.CommandType = CommandType.Text;
				// The command is disposed once the reader is returned, but the reader stays
				// usable; the connection must already be open, and the caller must close the
				// reader.
				return lCommand.ExecuteReader();
			}
			finally
			{
				lCommand.Dispose();
			}
		}

		public static DataSet ExecuteCmdDataSet(string aSql, SqlConnection aConnection)
		{
			return DBHelper.ExecuteCmdDataSet(aSql, aConnection, null);
		}

		public static DataSet ExecuteCmdDataSet(string aSql, SqlConnection aConnection, SqlParamCollection aParams)
		{
			SqlDataAdapter lAdapter;
			SqlParameter lParam;
			DataSet result;

			if (aConnection == null)
				throw new ArgumentNullException("aConnection");

			aConnection.Open();
			try
			{
				lAdapter = new SqlDataAdapter(aSql, aConnection);
				lAdapter.SelectCommand.CommandType = CommandType.Text;
				if (aParams != null)
				{
					// Each parameter is copied into a new SqlParameter because one parameter
					// object cannot belong to two parameter collections at once; only name, type
					// and value are copied.
					lAdapter.SelectCommand.Parameters.Clear();
					foreach (SqlParameter lSQLParam in aParams)
					{
						lParam = new SqlParameter(lSQLParam.ParameterName, lSQLParam.SqlDbType);
						lParam.Value = lSQLParam.Value;
						lAdapter.SelectCommand.Parameters.Add(lParam);
					}
				}

				result = new DataSet();
				lAdapter.Fill(result);

				return result;
			}
			finally
			{
				aConnection.Close();
			}

		}

		public static void ExecuteCmdNoResult(string aSql, SqlConnection aConnection)
		{
			SqlCommand lCommand;

			if (aConnection == null)
				throw new ArgumentNullException("aSql");

			aConnection.Open();
			try
			{
				lCommand = new SqlCommand(aSql, aConnection);
				try
				{
					lCommand.CommandType = CommandType.Text;
					lCommand.ExecuteNonQuery();
				}
				finally
				{
					lCommand.Dispose();
				}
			}
			finally
			{
				aConnection.Close();
			}
		}

		public static bool ValidateCommand(SqlCommand aCommand, SqlConnection aConnection)
		{
			bool lOpenedExtern;
			SqlConnection lCommandConnection;
			SqlCommand lImplicitCommand;

			if (aConnection == null)
				throw new ArgumentNullException("aCommand");
			
			if (aCommand == null)
				throw new ArgumentNullException("aCommand");

			// lOpenedExtern is true when the connection was closed on entry and is opened here, so
			// the outer finally closes the connection only in that case.
			lOpenedExtern = aConnection.State == ConnectionState.Closed;
			lCommandConnection = aCommand.Connection;
			if (aConnection.State == ConnectionState.Closed)
				aConnection.Open();

			try
			{
				// With NOEXEC on, SQL Server compiles the batch without running it, so aCommand is
				// checked but changes no data.
				lImplicitCommand = new SqlCommand("set noexec on", aConnection);
				try
				{
					lImplicitCommand.ExecuteNonQuery();
					try
					{
						if (aCommand.Connection != aConnection)
							aCommand.Connection = aConnection;

						try
						{
							aCommand.ExecuteNonQuery();

							return true;
						}
						finally
						{
							if (lCommandConnection != aConnection)
								aCommand.Connection = lCommandConnection;
						}
					}
					catch
					{
						// Any exception while attaching the connection or compiling aCommand is
						// reported as false rather than rethrown.
						return false;
					}
				}
				finally
				{
					// NOEXEC is switched off again before returning, even on false, so later
					// commands on this connection run normally.
					lImplicitCommand.CommandText = "set noexec off";
					lImplicitCommand.ExecuteNonQuery();

					lImplicitCommand.Dispose();
				}

			}
			finally
			{
				if (lOpenedExtern == true)
					aConnection.Close();
			}
		}
	}
}
