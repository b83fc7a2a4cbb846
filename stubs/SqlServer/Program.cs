// Stand-in for SQL Server (not the real product): accepts SqlClient connections on 127.0.0.1 and runs their SQL
// on one SQLite database file. Usage: dotnet run --project stubs/SqlServer -- PORT DATABASE-FILE
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

public static class Program
{
    public static void Main(string[] aArgs)
    {
        if (aArgs.Length != 2)
        {
            Console.Error.WriteLine("usage: SqlServer PORT DATABASE-FILE");
            Environment.Exit(2);
        }
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        string databaseFile = Path.GetFullPath(aArgs[1]);
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(aArgs[0]));
        listener.Start();
        Console.WriteLine("listening on 127.0.0.1:{0}, database {1}", aArgs[0], databaseFile);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => new TdsSession(client, databaseFile).Run()) { IsBackground = true }.Start();
        }
    }
}
