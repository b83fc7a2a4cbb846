using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

// The designers share one Visual Studio (VisualStudio.VisualStudioInstance) and open modal forms: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyleTec.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (stubs/SqlServer) once for the tests of the "SqlServer" collection,
    /// on a free port with a fresh database file, and stops it after them.
    /// </summary>
    public sealed class SqlServerFixture : IDisposable
    {
        private readonly Process server;

        public SqlServerFixture()
        {
            string project = Path.Combine(RepositoryRoot, "stubs", "SqlServer");
            // The build is awaited before the start, so the server dll exists and is current.
            Run("dotnet", string.Format("build \"{0}\" -nologo -v q", project)).WaitForExit();
            int port = FreePort();
            // A new database file per fixture keeps each run independent of earlier ones.
            string database = Path.Combine(Path.GetTempPath(), "syletec-" + Guid.NewGuid().ToString("N") + ".db");
            server = Run("dotnet", string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(project, "bin", "Debug", "net10.0", "SqlServer.dll"), port, database));
            string line;
            // Blocks until the process reports that it listens. The end of output means the
            // process exited, and that is treated as a failed start.
            while ((line = server.StandardOutput.ReadLine()) != null && !line.StartsWith("listening"))
            {
            }
            if (line == null)
                throw new InvalidOperationException("The SQL Server stand-in did not start");
            ConnectionString = string.Format("Data Source=127.0.0.1,{0};User ID=sa;Password=stand-in;Initial Catalog=Shop", port);
        }

        public string ConnectionString { get; private set; }

        public void Dispose()
        {
            // The server runs until stopped, so it is killed and awaited.
            server.Kill();
            server.WaitForExit();
        }

        public static string RepositoryRoot
        {
            get
            {
                DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                // Walks up from the test output folder to the folder holding SyleTec.slnx.
                while (!File.Exists(Path.Combine(dir.FullName, "SyleTec.slnx")))
                    dir = dir.Parent;
                return dir.FullName;
            }
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick a free port. Stopping the listener releases it for the
            // server.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Starts a program with its output read by the caller; the variables of the test run's own build are left out.
        /// </summary>
        public static Process Run(string aFileName, string aArguments)
        {
            var info = new ProcessStartInfo(aFileName, aArguments) { UseShellExecute = false, RedirectStandardOutput = true };
            // Inherited from the running build, these variables would make dotnet build use that
            // build's MSBuild and SDK paths.
            foreach (string variable in new[] { "MSBuildExtensionsPath", "MSBuildSDKsPath", "MSBUILD_EXE_PATH" })
                info.EnvironmentVariables.Remove(variable);
            return Process.Start(info);
        }
    }

    [CollectionDefinition("SqlServer")]
    public class SqlServerCollection : ICollectionFixture<SqlServerFixture>
    {
    }
}
