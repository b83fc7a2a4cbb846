// Stand-in for SQL Server: writes the TDS 7.4 tokens of a reply (ENVCHANGE, LOGINACK, COLMETADATA, ROW, DONE, ERROR).
using System.Text;

namespace SqlServerStandIn;

/// <summary>The wire types result columns are sent as.</summary>
public enum WireType { Int1, Int2, Int4, Int8, Bit, Real, Float, Money, DateTime, Guid, NVarChar, VarBinary }

public sealed class TokenWriter
{
    public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
    public const byte DoneToken = 0xFD, DoneProcToken = 0xFE, DoneInProcToken = 0xFF;

    // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, case and accent flags, sort id 52 (code page 1252).
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    /// <summary>Day 0 of SQL Server's datetime.</summary>
    public static readonly DateTime BaseDate = new DateTime(1900, 1, 1);

    private readonly MemoryStream data = new MemoryStream();
    private readonly BinaryWriter w;
    private long lastDoneStatus = -1;

    public TokenWriter()
    {
        w = new BinaryWriter(data, Encoding.Unicode);
    }

    public byte[] ToArray() => data.ToArray();

    #region Session tokens

    public void EnvChange(byte aType, string aNew, string aOld)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(3 + 2 * (aNew.Length + aOld.Length)));
        w.Write(aType);
        BVarChar(aNew);
        BVarChar(aOld);
    }

    /// <summary>
    /// The same collation is always reported, where SQL Server sends the database's own collation.
    /// </summary>
    public void EnvChangeCollation()
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(3 + Collation.Length));
        w.Write((byte)7);
        w.Write((byte)Collation.Length);
        w.Write(Collation);
        w.Write((byte)0);
    }

    /// <summary>
    /// The interface and program version are fixed bytes here, where SQL Server reports its own
    /// version.
    /// </summary>
    public void LoginAck()
    {
        const string name = "Microsoft SQL Server";
        w.Write((byte)0xAD);
        w.Write((ushort)(1 + 4 + 1 + 2 * name.Length + 4));
        w.Write((byte)1);
        w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        BVarChar(name);
        w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
    }

    public void Error(string aMessage)
    {
        const string server = "SqlServerStandIn";
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + 2 * aMessage.Length + 1 + 2 * server.Length + 1 + 4));
        w.Write(50000);
        w.Write((byte)1);
        w.Write((byte)16);
        w.Write((ushort)aMessage.Length);
        w.Write(Encoding.Unicode.GetBytes(aMessage));
        BVarChar(server);
        BVarChar("");
        w.Write(1);
    }

    /// <summary>Writes a DONE token; aCommand is 0xC1 for SELECT (SqlClient counts no rows affected for it) or 0xC3 for DML.</summary>
    public void Done(ushort aStatus, long aCount, byte aToken = DoneToken, ushort aCommand = 0xC1)
    {
        w.Write(aToken);
        lastDoneStatus = data.Position;
        w.Write(aStatus);
        w.Write(aCommand);
        w.Write(aCount);
    }

    /// <summary>Clears DONE_MORE on the last DONE written; says whether there was one.</summary>
    public bool EndLastDone()
    {
        if (lastDoneStatus < 0)
            return false;
        byte[] buffer = data.GetBuffer();
        buffer[lastDoneStatus] &= unchecked((byte)~DoneMore);
        return true;
    }

    #endregion

    #region Results

    public void ColumnMetadata(IList<string> aNames, IList<WireType> aTypes)
    {
        w.Write((byte)0x81);
        w.Write((ushort)aNames.Count);
        // Every column goes out as nullable with no other flags, whatever the source column; SQL
        // Server reports each column's real nullability.
        for (int i = 0; i < aNames.Count; i++)
        {
            w.Write(0);              // user type
            w.Write((ushort)0x0001); // nullable
            switch (aTypes[i])
            {
                case WireType.Int1: w.Write((byte)0x26); w.Write((byte)1); break;
                case WireType.Int2: w.Write((byte)0x26); w.Write((byte)2); break;
                case WireType.Int4: w.Write((byte)0x26); w.Write((byte)4); break;
                case WireType.Int8: w.Write((byte)0x26); w.Write((byte)8); break;
                case WireType.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                case WireType.Real: w.Write((byte)0x6D); w.Write((byte)4); break;
                case WireType.Float: w.Write((byte)0x6D); w.Write((byte)8); break;
                case WireType.Money: w.Write((byte)0x6E); w.Write((byte)8); break;
                case WireType.DateTime: w.Write((byte)0x6F); w.Write((byte)8); break;
                case WireType.Guid: w.Write((byte)0x24); w.Write((byte)16); break;
                // Text columns always go out as nvarchar(max) in PLP form; SQL Server declares
                // nvarchar(n) with its length and uses PLP only for max columns.
                case WireType.NVarChar: w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(Collation); break;
                case WireType.VarBinary: w.Write((byte)0xA5); w.Write((ushort)0xFFFF); break;
            }
            BVarChar(aNames[i]);
        }
    }

    public void RowStart() => w.Write((byte)0xD1);

    /// <summary>Writes one column value, already converted to the type's .NET value (null for NULL).</summary>
    public void Value(WireType aType, object aValue)
    {
        switch (aType)
        {
            case WireType.NVarChar: Plp(aValue == null ? null : Encoding.Unicode.GetBytes((string)aValue)); return;
            case WireType.VarBinary: Plp((byte[])aValue); return;
        }
        if (aValue == null)
        {
            w.Write((byte)0);
            return;
        }
        switch (aType)
        {
            case WireType.Int1: w.Write((byte)1); w.Write(Convert.ToByte(aValue)); break;
            case WireType.Int2: w.Write((byte)2); w.Write(Convert.ToInt16(aValue)); break;
            case WireType.Int4: w.Write((byte)4); w.Write(Convert.ToInt32(aValue)); break;
            case WireType.Int8: w.Write((byte)8); w.Write(Convert.ToInt64(aValue)); break;
            case WireType.Bit: w.Write((byte)1); w.Write((bool)aValue ? (byte)1 : (byte)0); break;
            case WireType.Real: w.Write((byte)4); w.Write(Convert.ToSingle(aValue)); break;
            case WireType.Float: w.Write((byte)8); w.Write(Convert.ToDouble(aValue)); break;
            case WireType.Money:
                long money = (long)Math.Round(Convert.ToDecimal(aValue) * 10000m);
                w.Write((byte)8); w.Write((int)(money >> 32)); w.Write((uint)money);
                break;
            case WireType.DateTime:
                var date = (DateTime)aValue;
                w.Write((byte)8);
                w.Write((date.Date - BaseDate).Days);
                w.Write((uint)Math.Round(date.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond));
                break;
            case WireType.Guid: w.Write((byte)16); w.Write(((Guid)aValue).ToByteArray()); break;
        }
    }

    private void Plp(byte[] aBytes)
    {
        if (aBytes == null)
        {
            w.Write(ulong.MaxValue);
            return;
        }
        w.Write((ulong)aBytes.Length);
        if (aBytes.Length > 0)
        {
            w.Write(aBytes.Length);
            w.Write(aBytes);
        }
        w.Write(0);
    }

    #endregion

    private void BVarChar(string aValue)
    {
        w.Write((byte)aValue.Length);
        w.Write(Encoding.Unicode.GetBytes(aValue));
    }
}
