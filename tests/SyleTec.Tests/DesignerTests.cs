/*
 * Drives the DataProvider designers end to end through a DesignSession on the SqlServer
 * collection's database. Before each test, the Customer table is rebuilt from the Shop example
 * script with two rows: Ann active, Bob inactive. Dialogs are scripted with UiRobot: On handlers
 * receive the forms an action opens, Answer replies to message boxes, and Messages keeps their
 * texts for the assertions. The private helpers find controls by field name, type the SQL and one
 * WHERE clause per scenario, and switch to the Class tab. The first region runs whole jobs
 * (configure, query, save, create a table, delete the provider, about), and the second checks the
 * rules those jobs rest on, including the code rewriter and SQL colouring.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SyleTec.Design;
using SyleTec.Design.Controls;
using SyleTec.Design.Forms;
using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Database;
using SyleTec.Runtime.Utils;
using Xunit;

namespace SyleTec.Tests
{
    /// <summary>
    /// An xUnit collection runs its tests one at a time and shares the SqlServerFixture among them,
    /// so the table reset below never overlaps another test.
    /// </summary>
    [Collection("SqlServer")]
    public class DesignerTests : IDisposable
    {
        private readonly SqlServerFixture server;
        private readonly DesignSession session;

        public DesignerTests(SqlServerFixture aServer)
        {
            server = aServer;
            // xUnit creates a new instance per test, so this runs before each one. Dropping Orders
            // removes the table CreateTableFormCreatesTheTable makes. Customer is then rebuilt
            // from the example script, and the two inserts give Ann (Active 1) and Bob (Active 0).
            DBHelper.ExecuteCmdNoResult("DROP TABLE IF EXISTS Customer; DROP TABLE IF EXISTS Orders; " +
                File.ReadAllText(Path.Combine(SqlServerFixture.RepositoryRoot, "examples", "Shop", "Customer.sql")) +
                "; INSERT INTO Customer (Name, Active) VALUES ('Ann', 1); INSERT INTO Customer (Name, Active) VALUES ('Bob', 0)",
                new System.Data.SqlClient.SqlConnection(server.ConnectionString));
            // Built after the data reset; each test gets its own solution folder, disposed in
            // Dispose.
            session = new DesignSession(server.ConnectionString);
        }

        public void Dispose()
        {
            session.Dispose();
        }

        private static T Field<T>(object aOwner, string aName)
        {
            // Reaches a private member by its name as a string, so renaming a field in the
            // designer forms breaks these tests at run time rather than at compile time.
            return UiRobot.Field<T>(aOwner, aName);
        }

        private static ScenarioControl Scenario(DataProviderForm aForm, int aIndex)
        {
            // Each scenario tab page keeps its editor in a member named frame; aIndex counts tabs
            // from 0.
            return Field<ScenarioControl>(Field<ScenarioTabControl>(aForm, "ScenarioTabControl").TabPages[aIndex], "frame");
        }

        /// <summary>Writes the SQL and one WHERE statement per scenario (the first a collection, the others one object).</summary>
        private static void WriteQueries(DataProviderForm aForm, string aSql, params string[] aWhere)
        {
            Field<TriangleSqlTextBox>(aForm, "SQLTextBox").Text = aSql;
            for (int i = 0; i < aWhere.Length; i++)
            {
                // Scenario 0 is used without a key press, so one scenario already exists; F6 adds
                // a tab before each later clause is written. For three clauses that is two
                // presses, giving tabs 0 to 2.
                if (i > 0)
                    UiRobot.Press(aForm, Keys.F6);
                Field<TriangleSqlTextBox>(Scenario(aForm, i), "WhereTextBox").Text = aWhere[i];
                // Only scenario 0 returns several rows. The rest return one object each, so a save
                // produces a collection getter for the first and single-object getters for the
                // others, such as GetCustomerCollection() and GetCustomer(Int32 Id).
                Field<TriangleCheckBox>(Scenario(aForm, i), "MultipleResultSetCheckBox").Checked = i == 0;
            }
        }

        /// <summary>Leaves the SQL tab for the Class tab, and makes the first member the auto-synced key.</summary>
        private static void ShowClassTab(DataProviderForm aForm)
        {
            Field<TriangleTabControl>(aForm, "MainTabControl").SelectedIndex = 1;
            // Single throws unless exactly one member is named Id, so every query used with this
            // helper must select an Id column.
            ClassMemberControl id = Field<Panel>(aForm, "MembersControlPanel").Controls.OfType<ClassMemberControl>().Single(m => m.Member.Name == "Id");
            Field<TriangleCheckBox>(id, "IsKeyCheckBox").Checked = true;
            Field<CheckBox>(id, "AutoSyncKeyCheckBox").Checked = true;
        }

        #region The jobs

        [Fact]
        public void ConfigureProviderOpensTheDialogOrAsksForAConnection()
        {
            bool opened = false;
            // opened becomes true only if the verb shows a DataProviderForm; the handler closes it
            // straight away so Run can return.
            new UiRobot().On<DataProviderForm>(f => { opened = true; f.Close(); }).Run(session.Verb("Configure Provider").Invoke);
            Assert.True(opened);

            // With the connection cleared, the default action shows a message instead of the
            // dialog. The single OK answer dismisses it and stores its text as Messages[0].
            session.Provider.Connection = null;
            var robot = new UiRobot().Answer("OK");
            robot.Run(session.Designer.DoDefaultAction);
            Assert.StartsWith("A SqlConnection is necessary", robot.Messages[0]);
        }

        [Fact]
        public void SqlTabRunsQueriesAndKeepsScenarios()
        {
            DataTable rows = null;
            string error = null;
            bool deleteEnabled = false;
            int scenariosAfterDelete = 0;
            var robot = new UiRobot().On<DataProviderForm>(f =>
            {
                // One scenario sorted by name; F5 runs the SQL into ResultDataSet, so the first
                // table holds Ann and then Bob.
                WriteQueries(f, "SELECT Id, Name FROM Customer", "ORDER BY Name");
                UiRobot.Press(f, Keys.F5);
                rows = Field<DataSet>(f, "ResultDataSet").Tables[0];
                // An unknown column makes the run fail. The error is taken only when ErrorTextBox
                // is visible; otherwise error stays null and the Contains assertion below fails.
                Field<TriangleSqlTextBox>(f, "SQLTextBox").Text = "SELECT Nope FROM Customer";
                // The toolbar button is used here instead of F5, so both ways of running a query
                // are covered.
                Field<System.Windows.Forms.ToolStripButton>(f, "RunQueryButton").PerformClick();
                error = Field<TriangleTextBox>(f, "ErrorTextBox").Visible ? Field<TriangleTextBox>(f, "ErrorTextBox").Text : null;
                Field<TriangleSqlTextBox>(f, "SQLTextBox").Text = "SELECT Id, Name FROM Customer";
                // Two presses give three scenarios, indices 0 to 2. Index 1 then gets an invalid
                // WHERE, and index 2 is deleted, which leaves a TabCount of 2.
                UiRobot.Press(f, Keys.F6);
                UiRobot.Press(f, Keys.F6);
                Field<TriangleSqlTextBox>(Scenario(f, 1), "WhereTextBox").Text = "WHERE Nope = 1";
                deleteEnabled = Field<Button>(Scenario(f, 2), "DeleteButton").Enabled;
                Field<Button>(Scenario(f, 2), "DeleteButton").PerformClick();
                scenariosAfterDelete = Field<ScenarioTabControl>(f, "ScenarioTabControl").TabCount;
                // F7 validates the remaining scenarios, and its message is answered OK. Labels
                // count from 1, so the invalid index 1 must be reported as Scenario 2, while the
                // valid index 0 (Scenario 1) must not appear.
                UiRobot.Press(f, Keys.F7);
            }).Answer("OK").On<DataProviderForm>(f => f.Close());
            robot.Run(session.Designer.DoDefaultAction);

            Assert.Equal(new object[] { "Ann", "Bob" }, rows.Rows.Cast<DataRow>().Select(r => r["Name"]));
            Assert.Contains("no such column: Nope", error);
            Assert.True(deleteEnabled);
            Assert.Equal(2, scenariosAfterDelete);
            Assert.Contains("- Scenario 2", robot.Messages[0]);
            Assert.DoesNotContain("Scenario 1", robot.Messages[0]);
        }

        [Fact]
        public void LeavingTheSqlTabListsParametersAndMembers()
        {
            string validation = null;
            string[] parameters = null, members = null;
            bool autoSyncShown = false;
            new UiRobot().On<DataProviderForm>(f =>
            {
                // Two parameterised scenarios: leaving the SQL tab must collect @Name and @Id from
                // the WHERE clauses and make one class member for each of the four selected
                // columns.
                WriteQueries(f, "SELECT Id, Name, Born, Active FROM Customer", "WHERE Name LIKE @Name", "WHERE Id = @Id");
                ShowClassTab(f);
                validation = Field<TriangleLabel>(f, "SqlResultLabel").Text;
                // Both lists are sorted before comparison, so the order of the controls in the
                // panels does not matter.
                parameters = Field<Panel>(f, "ParametersControlPanel").Controls.OfType<ParameterRowControl>().Select(p => p.Parameter.ParameterName).OrderBy(n => n).ToArray();
                members = Field<Panel>(f, "MembersControlPanel").Controls.OfType<ClassMemberControl>().Select(m => m.Member.Name + ":" + m.Member.PropertyType.Name).OrderBy(n => n).ToArray();
                // The auto-sync column is expected in the member caption once ShowClassTab has
                // marked Id as an auto-synced key.
                autoSyncShown = Field<ClassMemberCaptionControl>(f, "ClassMemberCaption").ShowAutoSyncKey;
                f.Close();
            }).Run(session.Designer.DoDefaultAction);

            Assert.Equal("The scenarios are valid.", validation);
            Assert.Equal(new[] { "@Id", "@Name" }, parameters);
            Assert.Equal(new[] { "Active:Boolean", "Born:DateTime", "Id:Int32", "Name:String" }, members);
            Assert.True(autoSyncShown);
        }

        [Fact]
        public void SavingWritesTheClassAndTheGeneratedRegion()
        {
            var robot = new UiRobot().On<DataProviderForm>(f =>
            {
                // Scenario 0 yields GetCustomerCollection(). Scenario 1 has @Id, so it yields
                // GetCustomer with one parameter, and ORDER BY adds none.
                WriteQueries(f, "SELECT Id, Name, Born, Active FROM Customer", "ORDER BY Name", "WHERE Id = @Id");
                ShowClassTab(f);
                // Single holds because @Id is the only parameter in all the clauses.
                ParameterRowControl id = Field<Panel>(f, "ParametersControlPanel").Controls.OfType<ParameterRowControl>().Single();
                // Setting the database type to Int makes the generated signature take Int32 Id, as
                // asserted below.
                Field<TriangleComboBox>(id, "DBTypeCombo").SelectedValue = TriangleDBTypeCollection.GetDBType(SqlDbType.Int).Id;
                Field<TriangleTextBox>(f, "ClassNameTextBox").Text = "Customer";
                // Shop has no Data folder yet. Saving first asks whether to create it (answered
                // Yes) and then reports success (answered OK), which are the two messages checked
                // below.
                Field<TriangleComboBox>(f, "DirsCombo").Text = "Data";
                UiRobot.Ok(f);
            }).Answer("Yes").Answer("OK");
            robot.Run(session.Designer.DoDefaultAction);

            Assert.StartsWith("Folder 'Data' does not exists in project Shop.", robot.Messages[0]);
            Assert.Equal("Class has been succesfully created.", robot.Messages[1]);
            string classFile = Path.Combine(session.Folder, "Shop", "Data", "Customer.cs");
            string code = session.Code;
            // The class lives in Shop.Data, the project namespace plus the folder, so the
            // component file gains a using for it, and the methods name the type fully.
            Assert.Contains("using Shop.Data;", code);
            Assert.Contains("public Shop.Data.Customer CreateNewCustomer()", code);
            Assert.Contains("public Shop.Data.CustomerCollection GetCustomerCollection()", code);
            Assert.Contains("public Shop.Data.Customer GetCustomer(Int32 Id)", code);
            // Compiling the rewritten component file together with the new class file proves the
            // generated region and the class agree.
            Assert.Empty(DesignSession.Compile(session.CodeFile, classFile).Errors);
            // The table to update is taken from the FROM clause of the provider's SQL, here
            // Customer.
            Assert.Equal("Customer", session.Provider.TableToUpdateName);
            // Settings read back from the Shop folder must hold the project and folder last used,
            // stored as a path relative to the solution.
            var settings = new ProviderSettings(Path.Combine(session.Folder, "Shop"));
            Assert.Equal("Shop\\Shop.csproj", settings.LastProjectId);
            Assert.Equal("Data", settings.LastFolderName);
        }

        [Fact]
        public void CreateTableFormCreatesTheTable()
        {
            string[] script = null;
            var robot = new UiRobot()
                .On<DataProviderForm>(f => UiRobot.Press(f, Keys.F4))
                .On<CreateTableForm>(f =>
                {
                    // First round: the script is viewed in a ViewSqlForm and copied out, and then
                    // OK on the same form creates Orders. The later rounds try Orders again, a
                    // name with a space, and an empty name, each answered OK. Messages gets four
                    // texts in that order.
                    Field<TriangleTextBox>(f, "TableNameTextBox").Text = "Orders";
                    Field<TriangleButton>(f, "ViewScriptButton").PerformClick();
                })
                .On<ViewSqlForm>(f => { script = Field<TriangleTextBox>(f, "SQLTextBox").Lines; f.Close(); })
                .On<CreateTableForm>(UiRobot.Ok).Answer("OK")
                .On<DataProviderForm>(f => UiRobot.Press(f, Keys.F4))
                .On<CreateTableForm>(f => { Field<TriangleTextBox>(f, "TableNameTextBox").Text = "Orders"; UiRobot.Ok(f); }).Answer("OK")
                .On<CreateTableForm>(f => { Field<TriangleTextBox>(f, "TableNameTextBox").Text = "Bad Name"; UiRobot.Ok(f); }).Answer("OK")
                .On<CreateTableForm>(f => { Field<TriangleTextBox>(f, "TableNameTextBox").Text = ""; UiRobot.Ok(f); }).Answer("OK")
                .On<CreateTableForm>(f => f.Close())
                .On<DataProviderForm>(f => f.Close());
            robot.Run(session.Designer.DoDefaultAction);

            Assert.Contains("CREATE TABLE [Orders]", script);
            // Lines are matched exactly, tab included. The form adds an ID column of type
            // uniqueIdentifier without it being typed in.
            Assert.Contains("\t[ID] [uniqueIdentifier] NOT NULL", script);
            Assert.Equal(new[] { "Table 'Orders' is succesfully created.", "Table Orders already exists in database",
                "Invalid character in TableName", "No TableName specified" }, robot.Messages);
            // Selecting from Orders proves the table exists, and the empty row list shows the
            // create added no data.
            Assert.Empty(DBHelper.ExecuteCmdDataSet("SELECT * FROM Orders", session.Connection).Tables[0].Rows);
        }

        [Fact]
        public void DeletingTheProviderRemovesItsClassAndRegion()
        {
            // Sets the provider up as if its class had been saved before: class Customer in
            // project Shop with one default scenario, plus a small class file on disk.
            session.Provider.ClassName = "Customer";
            session.Provider.ProjectId = "Shop\\Shop.csproj";
            session.Provider.ParentNamespace = "Shop";
            session.Provider.Scenarios.Add(new Scenario());
            string classFile = Path.Combine(session.Folder, "Shop", "Customer.cs");
            File.WriteAllText(classFile, "namespace Shop { }");
            // Writes the generated region without the dialog, so there is something for the
            // deletion to remove.
            DesignerHelper.Get().RewriteOwnerFile(new RewriteInfo(session.Provider, RewriteOptions.Add));
            Assert.Contains("GetCustomerCollection()", session.Code);

            var robot = new UiRobot().Answer("Yes");
            // Destroying the component through the host lets its designer react to the removal.
            // The Yes answer accepts deleting Customer.cs.
            robot.Run(() => session.Host.DestroyComponent(session.Provider));

            Assert.Equal("Would u also like to remove the corresponding class: Customer.cs?", robot.Messages.Single());
            Assert.False(File.Exists(classFile));
            // The file must match ComponentCode exactly, so the region and anything else added
            // with it are fully undone.
            Assert.Equal(DesignSession.ComponentCode, session.Code);
        }

        [Fact]
        public void AboutShowsVersionsAndCopyright()
        {
            string copyright = null;
            new UiRobot().On<AboutBox>(f => { copyright = Field<Label>(f, "CopyrightLabel").Text; f.Close(); }).Run(session.Verb("About SyleTec").Invoke);
            Assert.Contains("Examplesoft", copyright);
        }

        #endregion

        #region The rules they rest on

        [Fact]
        public void SaveNamesEachMistakeAndOffersToRemoveTheOldClass()
        {
            // An existing Customer.cs, together with the provider's recorded ClassName and
            // ProjectId, stands for a class saved earlier; renaming it must offer to delete that
            // file.
            File.WriteAllText(Path.Combine(session.Folder, "Shop", "Customer.cs"), "namespace Shop { }");
            session.Provider.ClassName = "Customer";
            session.Provider.ProjectId = "Shop\\Shop.csproj";
            var robot = new UiRobot().On<DataProviderForm>(f =>
            {
                WriteQueries(f, "SELECT Id, Name FROM Customer", "ORDER BY Name");
                ShowClassTab(f);
                // A name starting with a digit is refused. After the OK answer, the next handler
                // gets the dialog again to try once more.
                Field<TriangleTextBox>(f, "ClassNameTextBox").Text = "1Client";
                UiRobot.Ok(f);
            }).Answer("OK").On<DataProviderForm>(f =>
            {
                Field<TriangleTextBox>(f, "ClassNameTextBox").Text = "Client";
                // The class name is now valid, but a slash is refused in a folder name.
                Field<TriangleComboBox>(f, "DirsCombo").Text = "Da/ta";
                UiRobot.Ok(f);
            }).Answer("OK").On<DataProviderForm>(f =>
            {
                // An empty folder places the class in the project root. Because Client differs
                // from the recorded Customer, the Yes answer removes Customer.cs and OK
                // acknowledges the save.
                Field<TriangleComboBox>(f, "DirsCombo").Text = "";
                UiRobot.Ok(f);
            }).Answer("Yes").Answer("OK");
            robot.Run(session.Designer.DoDefaultAction);

            Assert.Equal("'1Client' is not a valid Class Name.", robot.Messages[0]);
            Assert.Equal("'Da/ta' is not a valid Directory Name.", robot.Messages[1]);
            Assert.StartsWith("The classname or it's location has changed.", robot.Messages[2]);
            Assert.False(File.Exists(Path.Combine(session.Folder, "Shop", "Customer.cs")));
            Assert.True(File.Exists(Path.Combine(session.Folder, "Shop", "Client.cs")));
        }

        [Fact]
        public void ClassInAnotherProjectGetsTheReferences()
        {
            var robot = new UiRobot().On<DataProviderForm>(f =>
            {
                WriteQueries(f, "SELECT Id, Name FROM Customer", "ORDER BY Name");
                ShowClassTab(f);
                TriangleComboBox projects = Field<TriangleComboBox>(f, "ProjectsCombo");
                // Picks Model by name rather than by position, so the order of the project list
                // does not matter.
                projects.SelectedIndex = projects.Items.Cast<VSProject>().ToList().FindIndex(p => p.Name == "Model");
                Field<TriangleTextBox>(f, "ClassNameTextBox").Text = "Customer";
                UiRobot.Ok(f);
            }).Answer("OK");
            robot.Run(session.Designer.DoDefaultAction);

            // Saving into another project puts the class file there and adds a using for its
            // namespace to the component file.
            Assert.True(File.Exists(Path.Combine(session.Folder, "Model", "Customer.cs")));
            Assert.Contains("using Model;", session.Code);
            // Shop gains a project reference to Model, and Model gains references to SyleTec and
            // SyleTec.Runtime so the generated class can compile there.
            Assert.Contains("Include=\"..\\Model\\Model.csproj\"", File.ReadAllText(Path.Combine(session.Folder, "Shop", "Shop.csproj")));
            string model = File.ReadAllText(Path.Combine(session.Folder, "Model", "Model.csproj"));
            Assert.Contains("Include=\"SyleTec\"", model);
            Assert.Contains("Include=\"SyleTec.Runtime\"", model);
        }

        [Fact]
        public void RewriterPlacesReplacesAndRemovesTheRegion()
        {
            session.Provider.ClassName = "Customer";
            // Shop.Data differs from the file's namespace Shop, so the rewrite must add a using
            // for it.
            session.Provider.ParentNamespace = "Shop.Data";
            session.Provider.Scenarios.Add(new Scenario());
            var add = new RewriteInfo(session.Provider, RewriteOptions.Add);
            DesignerHelper.Get().RewriteOwnerFile(add);
            string once = session.Code;
            // Running the same Add again must leave the file byte for byte the same: the region is
            // replaced rather than repeated, and the using is not added twice.
            DesignerHelper.Get().RewriteOwnerFile(add);

            Assert.Equal(once, session.Code);
            string[] lines = once.Replace("\r\n", "\n").Split('\n');
            Assert.Equal("using Shop.Data;", lines[2]);
            Assert.Single(lines, l => l == "using Shop.Data;");
            // brace is the index of the class's opening brace, and the region must begin on the
            // line right after it.
            int brace = Array.IndexOf(lines, "    public class CustomerData : Component") + 1;
            Assert.Equal("        #region SyleTec auto generated code. Do not modify!", lines[brace + 1]);

            DesignerHelper.Get().RewriteOwnerFile(new RewriteInfo(session.Provider, RewriteOptions.Delete));
            Assert.DoesNotContain("#region", session.Code);
            Assert.DoesNotContain("GetCustomerCollection", session.Code);
        }

        [Fact]
        public void RewriterGivesEachSameSignatureItsOwnDummiesPastScenariosWithoutMethods()
        {
            session.Provider.ClassName = "Customer";
            session.Provider.ParentNamespace = "Shop";
            // Six scenarios, each returning one object. Only the null entry has
            // CreateAccessMethods off. The other five make getters, two with no parameter and
            // three with @A, so their plain signatures would repeat.
            foreach (string parameter in new[] { null, "", "@A", "@A", "", "@A" })
            {
                var scenario = new Scenario { MultipleResultSet = false, CreateAccessMethods = parameter != null };
                // Both null and the empty string add no parameter; only @A becomes an Int
                // parameter.
                if (!string.IsNullOrEmpty(parameter))
                    scenario.Parameters.Add(new System.Data.SqlClient.SqlParameter(parameter, SqlDbType.Int));
                session.Provider.Scenarios.Add(scenario);
            }
            DesignerHelper.Get().RewriteOwnerFile(new RewriteInfo(session.Provider, RewriteOptions.Add));

            string[] methods = session.Code.Split('\n').Where(l => l.Contains("public Shop.Customer GetCustomer(")).ToArray();
            // Five distinct GetCustomer lines means one per method-making scenario, each with a
            // signature of its own; the skipped first scenario adds none.
            Assert.Equal(5, methods.Distinct().Count());
        }

        [Fact]
        public void SqlTextBoxColoursTheCommentOfEveryLine()
        {
            using (var box = new TriangleSqlTextBox())
            {
                box.Text = "-- every customer\nSELECT Id FROM Customer";
                // Characters 3 to 7 are "every" in the first line's -- comment, and they must be
                // coloured teal.
                box.Select(3, 5);
                Assert.Equal(System.Drawing.Color.Teal.ToArgb(), box.SelectionColor.ToArgb());
            }
        }

        #endregion
    }
}
