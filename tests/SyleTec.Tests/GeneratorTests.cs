/*
 * Checks the generators directly, without designers or dialogs. It covers SqlHelper's parsing of
 * parameters and of the table to update, and SqlBuilder's CREATE TABLE script. It also checks
 * ClassGenerator's data classes, which are compiled in memory with the C# code provider and then
 * inspected through reflection.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;
using SyleTec.Design;
using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Database;
using Xunit;

namespace SyleTec.Tests
{
    public class GeneratorTests
    {
        [Fact]
        public void GetParametersFindsStatementParametersButNotDeclaredOrGlobals()
        {
            var found = new SqlParamCollection();
            // Only @Id and @Name may be found. @Local is declared in the statement, @@ROWCOUNT is
            // a global, and the second @Id repeats a name already found.
            new SqlHelper().GetParameters(found,
                "DECLARE @Local int SELECT * FROM Customer WHERE Id = @Id AND Name LIKE @Name AND @@ROWCOUNT > @Local AND Id <> @Id");

            var names = found.ConvertAll(p => p.ParameterName);
            Assert.Equal(new[] { "@Id", "@Name" }, names);

            // The underscore must stay part of the name. The check on found[0] also means this
            // second call replaces the @Id and @Name collected before rather than adding to them.
            new SqlHelper().GetParameters(found, "SELECT * FROM Customer WHERE Name = @Customer_Name");
            Assert.Equal("@Customer_Name", found[0].ParameterName);
        }

        [Fact]
        public void GetTableToUpdateStopsAtTheEndOfTheName()
        {
            var helper = new SqlHelper();
            // The name ends at the first whitespace, so ORDER BY is left out. Brackets and line
            // breaks around it are dropped, a query without FROM gives an empty string, and
            // underscores stay in the name.
            Assert.Equal("Customer", helper.GetTableToUpdate("SELECT Id, Name FROM Customer ORDER BY Name"));
            Assert.Equal("Customer", helper.GetTableToUpdate("SELECT *\nFROM [Customer]\nWHERE Id = @Id"));
            Assert.Equal("", helper.GetTableToUpdate("SELECT 1"));
            Assert.Equal("Order_Line", helper.GetTableToUpdate("SELECT * FROM Order_Line"));
        }

        [Fact]
        public void CreateTableSqlWritesColumnsLengthsNullsAndPrimaryKey()
        {
            var columns = new SqlTableColumnCollection();
            // The flags make Id the primary key and not nullable, and Name nullable, which is what
            // the NOT NULL, NULL and PK lines below expect.
            columns.Add(new SqlTableColumn("Id", TriangleDBTypeCollection.GetDBType(System.Data.SqlDbType.Int).Id, true, false));
            var name = new SqlTableColumn("Name", TriangleDBTypeCollection.GetDBType(System.Data.SqlDbType.VarChar).Id, false, true);
            // A length on a varchar column is written in parentheses after the type, as in (40).
            name.Length = 40;
            columns.Add(name);

            string[] script = SqlBuilder.CreateTableSql("Customer", columns).ToArray();

            Assert.Contains("CREATE TABLE [Customer]", script);
            // Every column but the last ends with a comma.
            Assert.Contains("\t[Id] [int] NOT NULL,", script);
            Assert.Contains("\t[Name] [varchar] (40) NULL", script);
            Assert.Contains(") ON [PRIMARY]", script);
            Assert.Contains("ALTER TABLE [dbo].[Customer] ADD", script);
            // The double space before CLUSTERED is part of the expected text, so the comparison is
            // exact.
            Assert.Contains("\tCONSTRAINT [PK_Customer] PRIMARY KEY  CLUSTERED", script);
            Assert.Contains("\t\t[Id]", script);

            // With no key column left, the whole ALTER TABLE block is left out of the script.
            columns[0].PrimaryKey = false;
            Assert.DoesNotContain("ALTER TABLE [dbo].[Customer] ADD", SqlBuilder.CreateTableSql("Customer", columns).ToArray());
        }

        [Fact]
        public void ClassGeneratorWritesDataClassesThatCompile()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var members = new MasterClassPropertyCollection();
            // Id is the key, is skipped on updates, and is read-only, so its generated property
            // must have no setter.
            members.Add(new ClassProperty { Name = "Id", PropertyType = typeof(int), IsKey = true, IgnoreUpdate = true, ReadOnly = true, AutoSyncKey = true });
            members.Add(new ClassProperty { Name = "Name", PropertyType = typeof(string) });
            members.Add(new ClassProperty { Name = "Born", PropertyType = typeof(DateTime) });

            // Returns the path of the file it wrote, which holds the data class, its collection
            // and its info class.
            string file = TestHelper.GenerateDataClasses(dir, "Shop.Data", "Customer", members);

            string code = File.ReadAllText(file);
            Assert.Contains("class Customer : SyleTec.Runtime.Classes.MasterDataObject", code);
            Assert.Contains("class CustomerCollection : SyleTec.Runtime.Classes.MasterDataObjectCollection", code);
            Assert.Contains("class CustomerInfo : SyleTec.Runtime.Classes.MasterInfoClass", code);

            // Only System and the runtime assembly are referenced, so the generated file must
            // compile with nothing else.
            var options = new CompilerParameters { GenerateInMemory = true };
            options.ReferencedAssemblies.Add("System.dll");
            options.ReferencedAssemblies.Add(typeof(MasterDataObject).Assembly.Location);
            CompilerResults result = new CSharpCodeProvider().CompileAssemblyFromFile(options, file);
            Assert.Empty(result.Errors);

            Type customer = result.CompiledAssembly.GetType("Shop.Data.Customer");
            Assert.Equal(typeof(int), customer.GetProperty("Id").PropertyType);
            Assert.False(customer.GetProperty("Id").CanWrite);
            Assert.True(customer.GetProperty("Name").CanWrite);

            // A class definition with no members must still be written, to a file named after the
            // class in OutputDirectory.
            var empty = new ClassGenerator { OutputDirectory = dir, NameSpace = "Shop.Data" };
            empty.Classes.Add(new ClassDefinition("Order") { ClassType = ClassType.DataClass, BaseType = typeof(MasterDataObject) });
            empty.GenerateClass();
            Assert.Contains("class Order : SyleTec.Runtime.Classes.MasterDataObject", File.ReadAllText(Path.Combine(dir, "Order.cs")));
        }
    }
}
