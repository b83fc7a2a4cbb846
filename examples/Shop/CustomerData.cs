/*
 * Reads and writes the Customer table as Shop.Customer objects through one DataProvider.
 * InitializeComponent builds an SqlConnection and a DataProvider that holds the table's four
 * columns, its SELECT and three scenarios. The generated methods pass their arguments in order
 * together with a scenario's Guid. For example, GetCustomerCollection("A%") uses the scenario with
 * "WHERE Name LIKE @Name ORDER BY Name" and one argument for @Name.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data.SqlClient;

namespace Shop
{
    /// <summary>
    /// The shop's data component: its DataProvider reads and writes the Customer table.
    /// </summary>
    public class CustomerData : Component, ICustomerData
    {
        #region SyleTec auto generated code. Do not modify!

        [SyleTec.Runtime.Classes.ProviderAttribute("2cd8a956-26ad-4dca-8ea0-bbd4671bd2b9")]
        public Shop.Customer CreateNewCustomer()
        {
            return customerProvider.CreateNewObject() as Shop.Customer;
        }

        [SyleTec.Runtime.Classes.ProviderAttribute("2cd8a956-26ad-4dca-8ea0-bbd4671bd2b9")]
        public Shop.CustomerCollection GetCustomerCollection()
        {
            // The empty argument array matches the scenario that has no parameters and only orders
            // by Name.
            return customerProvider.GetCollection(new object[] {  }, "486e0754-18a7-48cb-b460-85fd2c99e9b0") as Shop.CustomerCollection;
        }

        [SyleTec.Runtime.Classes.ProviderAttribute("2cd8a956-26ad-4dca-8ea0-bbd4671bd2b9")]
        public Shop.Customer GetCustomer(Int32 Id)
        {
            return customerProvider.GetObject(new object[] { Id }, "0d1eaec9-e77d-40d1-9ec1-2e0f79bbaa11") as Shop.Customer;
        }

        [SyleTec.Runtime.Classes.ProviderAttribute("2cd8a956-26ad-4dca-8ea0-bbd4671bd2b9")]
        public Shop.CustomerCollection GetCustomerCollection(String Name)
        {
            return customerProvider.GetCollection(new object[] { Name }, "3b1b2c94-38f9-45c7-a070-326ee633625d") as Shop.CustomerCollection;
        }

        #endregion

        private IContainer components;
        private SqlConnection shopConnection;
        private SyleTec.DataProvider customerProvider;

        public CustomerData()
        {
            InitializeComponent();
            // A "Shop" entry in the configuration replaces the connection string set in
            // InitializeComponent. Without one, that string stays.
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings["Shop"];
            if (setting != null)
                shopConnection.ConnectionString = setting.ConnectionString;
        }

        public CustomerData(string aConnectionString) : this()
        {
            // this() runs first, so a string given here overrides both the configured one and the
            // generated one.
            shopConnection.ConnectionString = aConnectionString;
        }

        public SyleTec.DataProvider CustomerProvider
        {
            get { return customerProvider; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            SyleTec.Runtime.Classes.ClassProperty classProperty1 = new SyleTec.Runtime.Classes.ClassProperty();
            SyleTec.Runtime.Classes.ClassProperty classProperty2 = new SyleTec.Runtime.Classes.ClassProperty();
            SyleTec.Runtime.Classes.ClassProperty classProperty3 = new SyleTec.Runtime.Classes.ClassProperty();
            SyleTec.Runtime.Classes.ClassProperty classProperty4 = new SyleTec.Runtime.Classes.ClassProperty();
            SyleTec.Runtime.Classes.Scenario scenario1 = new SyleTec.Runtime.Classes.Scenario();
            SyleTec.Runtime.Classes.Scenario scenario2 = new SyleTec.Runtime.Classes.Scenario();
            SyleTec.Runtime.Classes.Scenario scenario3 = new SyleTec.Runtime.Classes.Scenario();
            this.shopConnection = new System.Data.SqlClient.SqlConnection();
            this.customerProvider = new SyleTec.DataProvider(this.components);
            // 
            // shopConnection
            // 
            this.shopConnection.ConnectionString = "Data Source=127.0.0.1,14330;User ID=sa;Password=stand-in;Initial Catalog=Shop";
            this.shopConnection.FireInfoMessageEventOnUserErrors = false;
            // 
            // customerProvider
            // 
            this.customerProvider.ClassName = "Customer";
            this.customerProvider.Connection = this.shopConnection;
            this.customerProvider.Id = new System.Guid("2cd8a956-26ad-4dca-8ea0-bbd4671bd2b9");
            classProperty1.AutoCase = true;
            classProperty1.AutoSyncKey = true;
            classProperty1.IgnoreUpdate = true;
            classProperty1.IsKey = true;
            classProperty1.Name = "Id";
            classProperty1.PropertyType = typeof(int);
            classProperty1.ProperyTypeString = "";
            classProperty1.ReadOnly = true;
            classProperty1.TargetIsReadOnly = false;
            classProperty2.AutoCase = true;
            classProperty2.AutoSyncKey = false;
            classProperty2.IgnoreUpdate = false;
            classProperty2.IsKey = false;
            classProperty2.Name = "Name";
            classProperty2.PropertyType = typeof(string);
            classProperty2.ProperyTypeString = "";
            classProperty2.ReadOnly = false;
            classProperty2.TargetIsReadOnly = false;
            classProperty3.AutoCase = true;
            classProperty3.AutoSyncKey = false;
            classProperty3.IgnoreUpdate = false;
            classProperty3.IsKey = false;
            classProperty3.Name = "Born";
            classProperty3.PropertyType = typeof(System.DateTime);
            classProperty3.ProperyTypeString = "";
            classProperty3.ReadOnly = false;
            classProperty3.TargetIsReadOnly = false;
            classProperty4.AutoCase = true;
            classProperty4.AutoSyncKey = false;
            classProperty4.IgnoreUpdate = false;
            classProperty4.IsKey = false;
            classProperty4.Name = "Active";
            classProperty4.PropertyType = typeof(bool);
            classProperty4.ProperyTypeString = "";
            classProperty4.ReadOnly = false;
            classProperty4.TargetIsReadOnly = false;
            this.customerProvider.Members.Add(classProperty1);
            this.customerProvider.Members.Add(classProperty2);
            this.customerProvider.Members.Add(classProperty3);
            this.customerProvider.Members.Add(classProperty4);
            this.customerProvider.ParentAssembly = "Shop";
            this.customerProvider.ParentNamespace = "Shop";
            this.customerProvider.ProjectId = "Shop\\Shop.csproj";
            scenario1.CreateAccessMethods = true;
            scenario1.Id = new System.Guid("486e0754-18a7-48cb-b460-85fd2c99e9b0");
            scenario1.MultipleResultSet = true;
            scenario1.WhereStatement = "ORDER BY Name";
            scenario2.CreateAccessMethods = true;
            scenario2.Id = new System.Guid("0d1eaec9-e77d-40d1-9ec1-2e0f79bbaa11");
            scenario2.MultipleResultSet = false;
            scenario2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Id", System.Data.SqlDbType.Int));
            scenario2.WhereStatement = "WHERE Id = @Id";
            scenario3.CreateAccessMethods = true;
            scenario3.Id = new System.Guid("3b1b2c94-38f9-45c7-a070-326ee633625d");
            scenario3.MultipleResultSet = true;
            scenario3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Name", System.Data.SqlDbType.VarChar));
            scenario3.WhereStatement = "WHERE Name LIKE @Name ORDER BY Name";
            this.customerProvider.Scenarios.Add(scenario1);
            this.customerProvider.Scenarios.Add(scenario2);
            this.customerProvider.Scenarios.Add(scenario3);
            this.customerProvider.Sql = "SELECT Id, Name, Born, Active FROM Customer";
            this.customerProvider.SubFolderName = "";
            this.customerProvider.TableToUpdateName = "Customer";
        }

        #endregion
    }
}
