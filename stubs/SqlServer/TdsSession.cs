// Stand-in for SQL Server: one client connection. Reads TDS messages (PRELOGIN, LOGIN7, SQL batch, RPC, attention)
// and answers them with the tokens SqlClient waits for; the SQL itself runs in SqlRunner on the session's SQLite connection.
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

public sealed class TdsSession
{
    private const byte PacketSqlBatch = 0x01, PacketRpc = 0x03, PacketReply = 0x04, PacketAttention = 0x06,
        PacketLogin7 = 0x10, PacketPreLogin = 0x12;
    private const ushort ProcIdExecuteSql = 10;

    private readonly TcpClient client;
    private readonly string databaseFile;
    private NetworkStream stream;
    private int packetSize = 4096;

    public TdsSession(TcpClient aClient, string aDatabaseFile)
    {
        client = aClient;
        databaseFile = aDatabaseFile;
    }

    public void Run()
    {
        using (client)
        using (var runner = new SqlRunner(databaseFile))
        {
            stream = client.GetStream();
            try
            {
                while (ReadMessage(out byte type, out byte[] payload))
                {
                    switch (type)
                    {
                        case PacketPreLogin: WriteMessage(PreLoginReply()); break;
                        case PacketLogin7: WriteMessage(LoginReply(payload)); break;
                        case PacketSqlBatch: WriteMessage(runner.RunBatch(SqlText(payload))); break;
                        case PacketRpc: WriteMessage(RunRpc(runner, payload)); break;
                        case PacketAttention:
                            var attention = new TokenWriter();
                            attention.Done(TokenWriter.DoneAttention, 0);
                            WriteMessage(attention.ToArray());
                            break;
                        default:
                            WriteMessage(ErrorReply(string.Format("Packet type 0x{0:X2} is not supported by this stand-in", type), TokenWriter.DoneToken));
                            break;
                    }
                }
            }
            catch (IOException) { }
        }
    }

    #region Packets

    private bool ReadMessage(out byte aType, out byte[] aPayload)
    {
        var payload = new MemoryStream();
        var header = new byte[8];
        aType = 0;
        while (true)
        {
            if (!ReadExactly(header)) { aPayload = null; return false; }
            aType = header[0];
            var body = new byte[((header[2] << 8) | header[3]) - 8];
            if (!ReadExactly(body)) { aPayload = null; return false; }
            payload.Write(body);
            if ((header[1] & 0x01) != 0) break;
        }
        aPayload = payload.ToArray();
        return true;
    }

    private bool ReadExactly(byte[] aBuffer)
    {
        int read = 0;
        while (read < aBuffer.Length)
        {
            int count = stream.Read(aBuffer, read, aBuffer.Length - read);
            if (count == 0) return false;
            read += count;
        }
        return true;
    }

    private void WriteMessage(byte[] aData)
    {
        int chunk = packetSize - 8, offset = 0;
        byte packetId = 1;
        do
        {
            int length = Math.Min(chunk, aData.Length - offset);
            bool last = offset + length >= aData.Length;
            var packet = new byte[length + 8];
            packet[0] = PacketReply;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            packet[2] = (byte)(packet.Length >> 8);
            packet[3] = (byte)packet.Length;
            // The SPID bytes stay zero, where SQL Server fills in the session's id.
            packet[6] = packetId++;
            Array.Copy(aData, offset, packet, 8, length);
            stream.Write(packet);
            offset += length;
        } while (offset < aData.Length);
    }

    #endregion

    #region Login

    private static byte[] PreLoginReply()
    {
        // Options VERSION, ENCRYPTION (not supported: all traffic stays plain), INSTOPT, MARS (off).
        byte[][] values = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[] { 0 } };
        byte[] tokens = { 0x00, 0x01, 0x02, 0x04 };
        var result = new MemoryStream();
        int offset = tokens.Length * 5 + 1;
        for (int i = 0; i < tokens.Length; i++)
        {
            result.Write(new byte[] { tokens[i], (byte)(offset >> 8), (byte)offset, 0, (byte)values[i].Length });
            offset += values[i].Length;
        }
        result.WriteByte(0xFF);
        foreach (byte[] value in values)
            result.Write(value);
        return result.ToArray();
    }

    /// <summary>
    /// Any login is accepted: user name and password are never read, where SQL Server checks them
    /// and answers a failure with an error.
    /// </summary>
    private byte[] LoginReply(byte[] aLogin)
    {
        int requestedSize = BitConverter.ToInt32(aLogin, 8);
        if (requestedSize >= 512 && requestedSize <= 32767)
            packetSize = requestedSize;
        int databaseOffset = BitConverter.ToUInt16(aLogin, 68), databaseLength = BitConverter.ToUInt16(aLogin, 70);
        // The requested database is echoed back unchecked and the session's one SQLite file serves
        // whatever name is asked for; SQL Server fails a login to a database it lacks.
        string database = databaseLength > 0 ? Encoding.Unicode.GetString(aLogin, databaseOffset, databaseLength * 2) : "master";

        var w = new TokenWriter();
        w.EnvChange(1, database, "master");
        w.EnvChangeCollation();
        w.EnvChange(4, packetSize.ToString(), "4096");
        w.LoginAck();
        w.Done(0, 0);
        return w.ToArray();
    }

    #endregion

    #region Requests

    private static string SqlText(byte[] aPayload)
    {
        int headers = BitConverter.ToInt32(aPayload, 0);
        return Encoding.Unicode.GetString(aPayload, headers, aPayload.Length - headers);
    }

    private static byte[] RunRpc(SqlRunner aRunner, byte[] aPayload)
    {
        var r = new TdsReader(aPayload, BitConverter.ToInt32(aPayload, 0));
        ushort nameLength = r.UShort();
        bool executeSql = nameLength == 0xFFFF
            ? r.UShort() == ProcIdExecuteSql
            : string.Equals(r.Unicode(nameLength), "sp_executesql", StringComparison.OrdinalIgnoreCase);
        r.UShort(); // option flags
        if (!executeSql)
            return ErrorReply("Only sp_executesql is supported by this stand-in", TokenWriter.DoneProcToken);

        string sql = null;
        var parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        try
        {
            for (int index = 0; !r.AtEnd; index++)
            {
                string name = r.Unicode(r.Byte());
                r.Byte(); // status flags
                object value = r.Value();
                // The second parameter, sp_executesql's parameter declarations, is skipped, so
                // values keep the types they arrived with; SQL Server converts them to the
                // declared types.
                if (index == 0)
                    sql = (string)value;
                else if (index > 1)
                    parameters[name.StartsWith("@") ? name : "@" + name] = value;
            }
        }
        catch (NotSupportedException e)
        {
            return ErrorReply(e.Message, TokenWriter.DoneProcToken);
        }
        return aRunner.RunRpc(sql, parameters);
    }

    private static byte[] ErrorReply(string aMessage, byte aDoneToken)
    {
        var w = new TokenWriter();
        w.Error(aMessage);
        w.Done(TokenWriter.DoneError, 0, aDoneToken);
        return w.ToArray();
    }

    #endregion
}
