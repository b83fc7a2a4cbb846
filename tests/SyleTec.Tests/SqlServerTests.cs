/*
 * Tests run against the server process that SqlServerFixture starts once for the "SqlServer"
 * collection, so all three tests share one fresh database file, and each call to Connection gives
 * a new connection built from the fixture's connection string. The first test creates and fills a
 * Person table through DBHelper and checks column types, values, nulls and ValidateCommand. The
 * second runs the CreateTableSql script for a Book table and expects a repeated key to be refused.
 * The third sends a parameter of each offered type and a null back through SELECT, and expects a
 * DateTimeOffset parameter to fail.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Database;
using SyleTec.Runtime.Utils;
using Xunit;

namespace SyleTec.Tests
{
    [Collection("SqlServer")]
    public class SqlServerTests
    {
        private readonly SqlServerFixture server;

        public SqlServerTests(SqlServerFixture aServer)
        {
            server = aServer;
        }

        /// <summary>
        /// Returns a new connection that is not yet opened; the DBHelper calls below receive it as
        /// it is.
        /// </summary>
        private SqlConnection Connection()
        {
            return new SqlConnection(server.ConnectionString);
        }

        [Fact]
        public void DBHelperCreatesFillsReadsAndValidates()
        {
            // One batch of three statements; Ann is inserted first into the IDENTITY(1,1) column,
            // so she gets Id 1, and Bob has a null Born.
            DBHelper.ExecuteCmdNoResult(
                "CREATE TABLE Person ([Id] int IDENTITY(1,1) NOT NULL, [Name] varchar(40) NULL, [Born] datetime NULL, [Active] bit NULL, [Code] uniqueidentifier NULL); " +
                "INSERT INTO Person (Name, Born, Active, Code) VALUES ('Ann', '1980-05-06 07:08:09', 1, NULL); " +
                "INSERT INTO Person (Name, Born, Active, Code) VALUES ('Bob', NULL, 0, NULL)", Connection());

            var parameters = new SqlParamCollection();
            parameters.Add(new SqlParameter("@Name", SqlDbType.Variant) { Value = "Ann" });
            // The Variant parameter carries the string "Ann", so exactly one row is expected back.
            DataTable table = DBHelper.ExecuteCmdDataSet("SELECT * FROM Person WHERE Name = @Name", Connection(), parameters).Tables[0];

            // The expected mapping is int to int, varchar to string, datetime to DateTime, bit to
            // bool and uniqueidentifier to Guid.
            Assert.Equal(new[] { typeof(int), typeof(string), typeof(DateTime), typeof(bool), typeof(Guid) },
                new[] { table.Columns[0].DataType, table.Columns[1].DataType, table.Columns[2].DataType, table.Columns[3].DataType, table.Columns[4].DataType });
            Assert.Single(table.Rows);
            Assert.Equal(1, table.Rows[0]["Id"]);
            Assert.Equal(new DateTime(1980, 5, 6, 7, 8, 9), table.Rows[0]["Born"]);
            Assert.Equal(true, table.Rows[0]["Active"]);
            // Code was inserted as NULL and must read as DBNull.Value, not as a null reference.
            Assert.Equal(DBNull.Value, table.Rows[0]["Code"]);

            // ValidateCommand is expected to report a missing table as false rather than throw.
            Assert.True(DBHelper.ValidateCommand(new SqlCommand("SELECT * FROM Person"), Connection()));
            Assert.False(DBHelper.ValidateCommand(new SqlCommand("SELECT * FROM NoSuchTable"), Connection()));
            Assert.Equal(2, DBHelper.ExecuteCmdDataSet("SELECT * FROM Person", Connection()).Tables[0].Rows.Count);
        }

        [Fact]
        public void SqlBuilderScriptCreatesTableWithPrimaryKey()
        {
            // The insert below names an ID column that is not added here, so the test relies on
            // the collection or on CreateTableSql supplying it.
            var columns = new SqlTableColumnCollection(true);
            columns.Add(new SqlTableColumn("Title", TriangleDBTypeCollection.GetDBType(SqlDbType.NVarChar).Id, false, true) { Length = 50 });
            DBHelper.ExecuteCmdNoResult(SqlBuilder.CreateTableSql("Book", columns).Text, Connection());

            Guid id = Guid.NewGuid();
            string insert = "INSERT INTO Book (ID, Title) VALUES (@Id, 'x')";
            using (SqlConnection connection = Connection())
            {
                connection.Open();
                var command = new SqlCommand(insert, connection);
                command.Parameters.AddWithValue("@Id", id);
                Assert.Equal(1, command.ExecuteNonQuery());
                // Running the same command again repeats the same Guid, which the table must
                // reject with a SqlException.
                Assert.Throws<SqlException>(() => command.ExecuteNonQuery());
            }
        }

        [Fact]
        public void ParametersOfEveryOfferedTypeRoundTrip()
        {
            using (SqlConnection connection = Connection())
            {
                connection.Open();
                foreach (TriangleDBType type in TriangleDBTypeCollection.Collection)
                {
                    object value = SampleValue(type.NativeType);
                    var command = new SqlCommand("SELECT @Value AS Value", connection);
                    command.Parameters.Add(new SqlParameter("@Value", type.SqlDBType) { Value = value });
                    object read = command.ExecuteScalar();
                    // A Guid comes back as a byte array and a DateTime as a string parsed with the
                    // invariant culture; numbers are compared as doubles, so an int 12 sent and a
                    // long 12 read still match.
                    if (value is byte[])
                        Assert.Equal((byte[])value, (byte[])read);
                    else if (value is Guid)
                        Assert.Equal(value, new Guid((byte[])read));
                    else if (value is DateTime)
                        Assert.Equal(value, DateTime.Parse((string)read, System.Globalization.CultureInfo.InvariantCulture));
                    else if (value is string)
                        Assert.Equal(value, read);
                    else
                        Assert.Equal(Convert.ToDouble(value), Convert.ToDouble(read));

                    // The same command is reused with a null value, which must come back as
                    // DBNull.Value.
                    command.Parameters[0].Value = DBNull.Value;
                    Assert.Equal(DBNull.Value, command.ExecuteScalar());
                }

                var unknown = new SqlCommand("SELECT @Value AS Value", connection);
                unknown.Parameters.Add(new SqlParameter("@Value", SqlDbType.DateTimeOffset) { Value = DateTimeOffset.Now });
                Assert.Contains("not supported", Assert.Throws<SqlException>(() => unknown.ExecuteScalar()).Message);
            }
        }

        /// <summary>
        /// The string holds a non-ASCII letter and an apostrophe, and the byte array a value above
        /// 127; any other type gets 12 through Convert.ChangeType, for example a decimal 12.
        /// </summary>
        private static object SampleValue(Type aType)
        {
            if (aType == typeof(string)) return "Zoë's";
            if (aType == typeof(byte[])) return new byte[] { 1, 2, 250 };
            if (aType == typeof(Guid)) return Guid.NewGuid();
            if (aType == typeof(DateTime)) return new DateTime(2001, 2, 3, 4, 5, 0);
            if (aType == typeof(bool)) return true;
            if (aType == typeof(object)) return 7;
            return Convert.ChangeType(12, aType);
        }
    }
}
