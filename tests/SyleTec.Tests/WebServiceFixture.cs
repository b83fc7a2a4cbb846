/*
 * Starts a SqlServerFixture of its own, separate from the "SqlServer" collection's, creates the
 * Customer table from the example's script with two rows, then runs the shop's serve script with
 * ports and connection string passed in environment variables. The constructor polls the service
 * until it answers, and Dispose stops the web process before the database server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using SyleTec.Runtime.Utils;
using Xunit;

namespace SyleTec.Tests
{
    /// <summary>
    /// The shop's web service as examples/Shop/serve-web-service.sh serves it (nginx and fastcgi-mono-server4 on free ports
    /// of 127.0.0.1), over a SQL Server stand-in of its own holding the Customer table with Ann and Bob.
    /// </summary>
    public sealed class WebServiceFixture : IDisposable
    {
        private readonly Process web;

        public WebServiceFixture()
        {
            Sql = new SqlServerFixture();
            // Ann is inserted with Active 1 and Bob with Active 0.
            DBHelper.ExecuteCmdNoResult(File.ReadAllText(Path.Combine(SqlServerFixture.RepositoryRoot, "examples", "Shop", "Customer.sql")) +
                "; INSERT INTO Customer (Name, Active) VALUES ('Ann', 1); INSERT INTO Customer (Name, Active) VALUES ('Bob', 0)",
                new System.Data.SqlClient.SqlConnection(Sql.ConnectionString));

            int port = SqlServerFixture.FreePort();
            Url = string.Format("http://127.0.0.1:{0}/ShopService.asmx", port);
            var info = new ProcessStartInfo("bash", Path.Combine(SqlServerFixture.RepositoryRoot, "examples", "Shop", "serve-web-service.sh"))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["SHOP_HTTP_PORT"] = port.ToString();
            // The FastCGI port is a second free port, distinct from the HTTP port in Url.
            info.EnvironmentVariables["SHOP_FASTCGI_PORT"] = SqlServerFixture.FreePort().ToString();
            info.EnvironmentVariables["SHOP_CONNECTION"] = Sql.ConnectionString;
            web = Process.Start(info);
            // Blocks until the script writes its first line.
            web.StandardOutput.ReadLine();

            var connection = new RemoteConnection { Url = Url };
            string error = "";
            // Up to 120 tries 500 ms apart, about 60 seconds; the constructor does not throw after
            // the last try.
            for (int i = 0; i < 120 && !connection.TestConnection(ref error); i++)
                Thread.Sleep(500);
        }

        public SqlServerFixture Sql { get; private set; }

        public string Url { get; private set; }

        public void Dispose()
        {
            // Sends SIGTERM to the script's process, waits up to 10 seconds for it, then stops the
            // database server.
            Process.Start("kill", "-TERM " + web.Id).WaitForExit();
            web.WaitForExit(10000);
            Sql.Dispose();
        }
    }

    [CollectionDefinition("WebService")]
    public class WebServiceCollection : ICollectionFixture<WebServiceFixture>
    {
    }
}
