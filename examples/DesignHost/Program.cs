// Plays Visual Studio's part for SyleTec's designers (not part of the product): a DesignSurface holding the components,
// created and named as Visual Studio does, the Visual Studio stand-in over a solution folder with the component's code file
// as active document, and a component tray window.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Data.SqlClient;
using System.Reflection;
using System.Windows.Forms;
using SyleTec.Design;
using SyleTec.Stubs.VisualStudio;

namespace DesignHost
{
    public static class Program
    {
        private const string Usage = "usage: DesignHost SOLUTION-FOLDER CODE-FILE [data | server | client URL | load ASSEMBLY-FILE COMPONENT-TYPE]";

        [STAThread]
        public static int Main(string[] aArgs)
        {
            string mode = aArgs.Length > 2 ? aArgs[2] : "data";
            int expected = mode == "client" ? 4 : mode == "load" ? 5 : 3;
            if (aArgs.Length < 2 || (aArgs.Length > 2 && aArgs.Length != expected))
            {
                Console.WriteLine(Usage);
                return 2;
            }
            VisualStudio.VisualStudioInstance = StandInDte.Create(aArgs[0], aArgs[1]);
            var surface = new DesignSurface(typeof(Form));
            var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            string connectionString = ConfigurationManager.ConnectionStrings["Shop"].ConnectionString;
            if (mode == "load")
                LoadComponents(host, Assembly.LoadFrom(aArgs[3]).GetType(aArgs[4], true), connectionString);
            else if (mode == "server")
                host.Container.Add(new SyleTec.ServerProvider(), "serverProvider1");
            else if (mode == "client")
                CreateClientComponents(host, aArgs[3]);
            else
                CreateComponents(host, connectionString);
            Application.Run(new ComponentTray(host));
            return 0;
        }

        /// <summary>
        /// A client component's parts: a RemoteConnection to the web service and a ClientProvider using it.
        /// </summary>
        public static void CreateClientComponents(IDesignerHost aHost, string aUrl)
        {
            var connection = new SyleTec.RemoteConnection { Url = aUrl };
            aHost.Container.Add(connection, "remoteConnection1");
            var client = new SyleTec.ClientProvider();
            aHost.Container.Add(client, "clientProvider1");
            client.Connection = connection;
        }

        /// <summary>
        /// A new component's parts, as Visual Studio names them when they are dropped on it.
        /// </summary>
        public static void CreateComponents(IDesignerHost aHost, string aConnectionString)
        {
            var connection = new SqlConnection(aConnectionString);
            aHost.Container.Add(connection, "sqlConnection1");
            var provider = new SyleTec.DataProvider(aHost.Container);
            provider.Site.Name = "dataProvider1";
            provider.Connection = connection;
        }

        /// <summary>
        /// The parts of an existing component, as Visual Studio reads them from its InitializeComponent:
        /// each component field, by its field name; its SqlConnection gets the host's connection string.
        /// </summary>
        public static void LoadComponents(IDesignerHost aHost, Type aComponentType, string aConnectionString)
        {
            object owner = Activator.CreateInstance(aComponentType);
            foreach (FieldInfo field in aComponentType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                var component = field.GetValue(owner) as IComponent;
                if (component == null || component is IContainer)
                    continue;
                if (component.Site != null)
                    component.Site.Container.Remove(component);
                aHost.Container.Add(component, field.Name);
                component.Site.Name = field.Name;
                var connection = component as SqlConnection;
                if (connection != null)
                    connection.ConnectionString = aConnectionString;
            }
        }
    }
}
