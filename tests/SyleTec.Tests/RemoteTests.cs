/*
 * Tests the remote path, in which clients reach data providers through the web service hosted by
 * WebServiceFixture. The constructor resets Customer to Ann (active) and Bob (inactive). Names
 * reads the table back sorted by name, with a dash after each inactive row. The first region
 * drives the service proxy, RemoteConnection, the client-side CustomerData, and the ClientProvider
 * and ServerProvider designers. The second calls ServerProvider.HandleRequest directly inside a
 * separate AppDomain whose configuration file supplies the Shop connection string, and checks the
 * change packages and failure cases with byte-array requests.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.Windows.Forms;
using Microsoft.CSharp;
using Shop;
using ShopApp;
using SyleTec.Design.Controls;
using SyleTec.Design.Forms;
using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Components;
using SyleTec.Runtime.Utils;
using Xunit;

namespace SyleTec.Tests
{
    /// <summary>
    /// Tests in this xUnit collection run one at a time and share the WebServiceFixture, so the row
    /// reset in the constructor never overlaps another test.
    /// </summary>
    [Collection("WebService")]
    public class RemoteTests
    {
        private readonly WebServiceFixture web;

        public RemoteTests(WebServiceFixture aWeb)
        {
            web = aWeb;
            // Clearing both the rows and the key sequence lets the later GetCustomer(1) and
            // GetCustomer(2) calls find Ann and Bob.
            DBHelper.ExecuteCmdNoResult("DELETE FROM Customer; DELETE FROM sqlite_sequence; " +
                "INSERT INTO Customer (Name, Active) VALUES ('Ann', 1); INSERT INTO Customer (Name, Active) VALUES ('Bob', 0)",
                new System.Data.SqlClient.SqlConnection(web.Sql.ConnectionString));
        }

        private object[] Names()
        {
            // Each row becomes its name, with "-" added when Active is false; Bob inactive reads
            // as "Bob-".
            return DBHelper.ExecuteCmdDataSet("SELECT Name, Active FROM Customer ORDER BY Name",
                new System.Data.SqlClient.SqlConnection(web.Sql.ConnectionString)).Tables[0].Rows.Cast<DataRow>().Select(r => r[0] + ((bool)r[1] ? "" : "-")).ToArray();
        }

        #region The jobs

        [Fact]
        public void ServiceAnswersTestProvidersAndDetails()
        {
            var proxy = new DesignerWSProxy(new RemoteConnection { Url = web.Url });
            string error = "";
            Assert.True(proxy.TestConnection(ref error));

            // The service lists customerProvider as the provider of the Shop assembly's
            // CustomerData class.
            ProviderDescription customer = proxy.GetProviderDescriptions().Single(d => d.ProviderName == "customerProvider");
            Assert.Equal("Shop.CustomerData", customer.ClassFullName);
            Assert.Equal("Shop", customer.AssemblyName);

            ProviderDetails details = proxy.GetProviderDetails(customer);
            Assert.Equal("Customer", details.DataClassName);
            Assert.Equal("Shop", details.ParentNameSpace);
            Assert.Equal("Shop\\Shop.csproj", details.ProjectId);
            // Three scenarios are expected on this provider.
            Assert.Equal(3, details.Scenarios.Count);
        }

        [Fact]
        public void RemoteConnectionAndItsVerbTestTheConnection()
        {
            string error = "";
            Assert.True(new RemoteConnection { Url = web.Url }.TestConnection(ref error));
            // A connection without a Url fails and puts that text in error.
            Assert.False(new RemoteConnection().TestConnection(ref error));
            Assert.Equal("Webservice URL is not set.", error);
            var moved = new RemoteConnection { Url = web.Url };
            Assert.True(moved.TestConnection(ref error));
            // Nothing is expected to answer on port 1, so this test must now fail.
            moved.Url = "http://127.0.0.1:1/ShopService.asmx";
            moved.TimeOut = moved.TimeOut;
            Assert.False(moved.TestConnection(ref error));

            using (var session = new DesignSession(web.Sql.ConnectionString))
            {
                var connection = new RemoteConnection { Url = web.Url };
                session.Host.Container.Add(connection, "shopService");
                DesignerVerb test = session.Host.GetDesigner(connection).Verbs.Cast<DesignerVerb>().First(v => v.Text == "Test connection");
                var robot = new UiRobot().Answer("OK");
                robot.Run(test.Invoke);
                connection.Url = "http://127.0.0.1:1/ShopService.asmx";
                // The answer is added to the same robot, so Messages grows: index 0 comes from the
                // first run and index 1 from the second.
                robot.Answer("OK").Run(test.Invoke);

                Assert.Equal("The Webservice say's hai", robot.Messages[0]);
                Assert.StartsWith("Connection could not be made", robot.Messages[1]);
            }
        }

        [Fact]
        public void ClientProviderReadsAndWritesThroughTheService()
        {
            ICustomerData data = new RemoteCustomerData(web.Url);
            Assert.Equal(new[] { "Ann", "Bob" }, data.GetCustomerCollection().Cast<Customer>().Select(c => c.Name));
            // Bob has Id 2 after the reset; Id 99 does not exist, so null is returned rather than
            // an exception.
            Customer bob = data.GetCustomer(2);
            Assert.Null(data.GetCustomer(99));

            Customer cyd = data.CreateNewCustomer();
            cyd.Name = "Cyd";
            cyd.Active = true;
            // Each ApplyUpdates sends one object's change. Cyd is inserted, and Bob is renamed but
            // keeps his inactive flag, giving "Rob-".
            cyd.ApplyUpdates();
            bob.Name = "Rob";
            bob.ApplyUpdates();
            Assert.Equal(new object[] { "Ann", "Cyd", "Rob-" }, Names());

            CustomerCollection all = data.GetCustomerCollection();
            // The collection comes back in name order (Ann, Cyd, Rob), so index 0 is Ann and index
            // 1 is Cyd. One ApplyUpdates on the collection then sends the edit, the delete and
            // Dee's insert.
            all[0].Active = false;
            all[1].Delete();
            Customer dee = data.CreateNewCustomer();
            dee.Name = "Dee";
            dee.Active = true;
            all.Add(dee);
            all.ApplyUpdates();
            Assert.Equal(new object[] { "Ann-", "Dee", "Rob-" }, Names());

            // No ApplyUpdates follows, yet Ann is gone, so Delete on a single fetched object takes
            // effect at once.
            data.GetCustomer(1).Delete();
            Assert.Equal(new object[] { "Dee", "Rob-" }, Names());
        }

        [Fact]
        public void ClientProviderDesignerBindsAProviderAndWritesItsMethods()
        {
            using (var session = new DesignSession(web.Sql.ConnectionString))
            {
                var client = new ClientProvider();
                session.Host.Container.Add(client, "customerClient");
                var designer = (ComponentDesigner)session.Host.GetDesigner(client);
                var robot = new UiRobot().Answer("OK");
                // The client has no connection yet, so the default action only shows the message
                // recorded as Messages[0].
                robot.Run(designer.DoDefaultAction);

                var connection = new RemoteConnection { Url = web.Url };
                session.Host.Container.Add(connection, "shopService");
                client.Connection = connection;
                string classLabel = null;
                robot.On<ClientProviderForm>(f =>
                {
                    ProviderTreeView tree = UiRobot.Field<ProviderTreeView>(f, "ProviderTreeView");
                    // The first node three levels deep is taken, and the assertions expect it to
                    // be customerProvider.
                    tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];
                    classLabel = UiRobot.Field<TriangleLabel>(f, "CorrespondingClassLabel").Text;
                    UiRobot.Ok(f);
                }).Answer("OK").Run(designer.DoDefaultAction);
                // Renames one generated method so that Update Provider has an outdated region to
                // rewrite; the old signature must come back and Outdated must vanish.
                File.WriteAllText(session.CodeFile, session.Code.Replace("GetCustomerCollection(String Name)", "Outdated()"));
                robot.Answer("OK").Run(designer.Verbs.Cast<DesignerVerb>().First(v => v.Text == "Update Provider").Invoke);

                Assert.StartsWith("A RemoteConnection is necessary", robot.Messages[0]);
                Assert.Equal("Customer (namespace: Shop)", classLabel);
                Assert.Equal("The sourcefile been succesfully updated.", robot.Messages[1]);
                Assert.Equal("Provider has been updated", robot.Messages[2]);
                Assert.Equal("customerProvider", client.Provider.ProviderName);
                string code = session.Code;
                // The generated methods call the client through its site name, customerClient.
                Assert.Contains("return customerClient.CreateNewObject(typeof(Shop.Customer)) as Shop.Customer;", code);
                Assert.Contains("public Shop.Customer GetCustomer(Int32 Id)", code);
                Assert.Contains("public Shop.CustomerCollection GetCustomerCollection(String Name)", code);
                Assert.DoesNotContain("Outdated", code);
            }
        }

        [Fact]
        public void ServerProviderDesignerWritesTheWebMethod()
        {
            using (var session = new DesignSession(web.Sql.ConnectionString))
            {
                var server = new ServerProvider();
                session.Host.Container.Add(server, "serverProvider1");
                // Adding a ServerProvider writes the web method at once. The file is then reset to
                // ComponentCode, and the verb must write exactly the same text again.
                string added = session.Code;
                File.WriteAllText(session.CodeFile, DesignSession.ComponentCode);
                session.Host.GetDesigner(server).Verbs.Cast<DesignerVerb>().First(v => v.Text == "Regenerate WebMethod").Invoke();

                Assert.Contains("        [System.Web.Services.WebMethodAttribute]\r\n        public byte[] RemoteAction(byte[] aRemoteRequest)\r\n" +
                    "        {\r\n            return SyleTec.ServerProvider.HandleRequest(aRemoteRequest);\r\n        }", added);
                Assert.Equal(added, session.Code);
            }
        }

        #endregion

        #region The packaging rules, through HandleRequest in this process

        /// <summary>The service's side, in an application domain whose configuration points CustomerData at the fixture's database.</summary>
        public sealed class ServerSide : MarshalByRefObject
        {
            /// <summary>
            /// Runs inside the other AppDomain, and only byte arrays cross the boundary in either
            /// direction.
            /// </summary>
            public byte[] Handle(byte[] aRequest)
            {
                return ServerProvider.HandleRequest(aRequest);
            }

            /// <summary>Lists the providers of the libraries in a folder, as the service does for its own folder.</summary>
            public DataProviderDescriptionCollection ListProviders(string aApplicationDir)
            {
                // Gives the domain an application path and a current HttpContext for a
                // ShopService.asmx request rooted at aApplicationDir, which is the folder whose
                // libraries are listed.
                AppDomain.CurrentDomain.SetData(".appPath", aApplicationDir);
                HttpContext.Current = new HttpContext(new SimpleWorkerRequest("/", aApplicationDir, "ShopService.asmx", "", TextWriter.Null));
                // Sends a serialized provider-descriptions request through Handle and turns the
                // answer back into a collection.
                return (DataProviderDescriptionCollection)ObjectHelper.ByteArrayToObject(Handle(ObjectHelper.ObjectToByteArray(RemoteRequest.CreateProviderDescriptionsRequest())));
            }
        }

        private ServerSide StartServerSide()
        {
            // A temporary configuration whose Shop connection string points at the fixture's
            // database, which the server side needs to reach CustomerData's data.
            string config = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(config, "<configuration><connectionStrings><add name=\"Shop\" connectionString=\"" + web.Sql.ConnectionString +
                "\" /></connectionStrings></configuration>");
            // The same base directory lets the new domain load the test assemblies; only the
            // configuration file differs.
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config };
            AppDomain domain = AppDomain.CreateDomain("server side", null, setup);
            // Returns a proxy, so calls on ServerSide run in the new domain.
            return (ServerSide)domain.CreateInstanceAndUnwrap(typeof(ServerSide).Assembly.FullName, typeof(ServerSide).FullName);
        }

        private static ProviderDescription CustomerProvider()
        {
            // Describes customerProvider in CustomerData, naming the Shop assembly by its full
            // name so the server side can load it.
            return new ProviderDescription("customerProvider", "CustomerData", "Shop.CustomerData", "Shop", typeof(CustomerData).Assembly.FullName);
        }

        [Fact]
        public void CollectionPackagesCarryClientIdsAndOnlyChangedAndKeyMembers()
        {
            // Read straight from the database in name order, so Ann is at index 0 and Bob at index
            // 1.
            CustomerCollection all = new CustomerData(web.Sql.ConnectionString).GetCustomerCollection();
            all[1].Name = "Bobby";
            all[0].Delete();
            IMasterCollectionInternal changed = ((IMasterCollectionInternal)all).GetChangedObjects();
            RemoteMemberInfoPackageCollection packages = DataProviderHelper.GetCollectionMembersForRemoteRequest(changed, true, all.GetType(), false);

            // The edited Bob gets ClientId 1 with state Edit and carries only the key Id and the
            // changed Name. The deleted Ann gets ClientId 2 and carries only Id.
            Assert.Equal(new[] { 1, 2 }, packages.Select(p => p.ClientId));
            Assert.Equal(new[] { "Edit", "Delete" }, packages.Select(p => p.State.ToString()));
            Assert.Equal(new[] { "Id", "Name" }, packages[0].Members.Cast<RemoteMemberInfo>().Select(m => (string)m.PropertyName));
            Assert.Equal(new[] { "Id" }, packages[1].Members.Cast<RemoteMemberInfo>().Select(m => (string)m.PropertyName));

            ServerSide server = StartServerSide();
            // A null answer is expected for this request. The server applies both changes: Ann is
            // deleted and Bob is renamed while staying inactive, leaving "Bobby-".
            Assert.Null(server.Handle(ObjectHelper.ObjectToByteArray(RemoteRequest.CreateSetDataObjectCollectionRequest(CustomerProvider(), packages))));
            Assert.Equal(new object[] { "Bobby-" }, Names());

            var answer = new RemoteMemberInfoPackageCollection();
            var members = new RemoteMemberInfoCollection();
            // Builds a reply package for ClientId 1 that carries a new Name. AssignMemberValues
            // must write it into the changed object with that ClientId, which is Bob. all[0] is
            // now Bob, since Ann's deletion removed her from the list.
            members.Add(new RemoteMemberInfo(0, "Name", "Bob Jr", "Bobby"));
            answer.Add(new RemoteMemberInfoPackage(members, ObjectState.None, typeof(Customer), 1));
            DataProviderHelper.AssignMemberValues(answer, changed);
            Assert.Equal("Bob Jr", ((Customer)all[0]).Name);
        }

        [Fact]
        public void UnknownRequestsAndProvidersFail()
        {
            ServerSide server = StartServerSide();
            // An action of None is rejected with a SyleTecException.
            Assert.Throws<SyleTecException>(() => server.Handle(ObjectHelper.ObjectToByteArray(new RemoteRequest(RemoteRequestAction.None))));
            var unknown = new ProviderDescription("customerProvider", "CustomerData", "Nowhere.CustomerData", "Nowhere", "Nowhere, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
            // A provider whose assembly cannot be found makes the details request throw
            // FileNotFoundException, even across the domain boundary.
            Assert.Throws<FileNotFoundException>(() => server.Handle(ObjectHelper.ObjectToByteArray(RemoteRequest.CreateProviderDetailsRequest(unknown))));
        }

        [Fact]
        public void ListingSkipsLibrariesWhoseDependenciesAreMissing()
        {
            // Dep.dll is compiled into its own folder, so the two libraries placed in site depend
            // on an assembly that isn't beside them. One derives from Dep.Base and the other has a
            // field of that type.
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string site = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(missing);
            Directory.CreateDirectory(site);
            var compiler = new CSharpCodeProvider();
            compiler.CompileAssemblyFromSource(new CompilerParameters { OutputAssembly = Path.Combine(missing, "Dep.dll") },
                "namespace Dep { public class Base { } }");
            foreach (string source in new[] { "public class Derived : Dep.Base { }", "public class Holder { public Dep.Base Item; }" })
            {
                var options = new CompilerParameters { OutputAssembly = Path.Combine(site, Guid.NewGuid().ToString("N") + ".dll") };
                options.ReferencedAssemblies.Add(Path.Combine(missing, "Dep.dll"));
                Assert.Empty(compiler.CompileAssemblyFromSource(options, source).Errors);
            }
            // Shop.dll is copied in next to them. The listing must still report customerProvider
            // from it, skipping the two libraries it cannot load.
            File.Copy(typeof(CustomerData).Assembly.Location, Path.Combine(site, "Shop.dll"));

            DataProviderDescriptionCollection providers = StartServerSide().ListProviders(site);

            Assert.Equal("Shop.CustomerData", providers.Cast<ProviderDescription>().Single(d => d.ProviderName == "customerProvider").ClassFullName);
        }

        #endregion
    }
}
