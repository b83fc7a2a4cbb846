// Stand-in for SQL Server: reads the parameters of an RPC request (TYPE_INFO and value) as .NET values.
using System.Text;

namespace SqlServerStandIn;

public sealed class TdsReader
{
    private readonly byte[] data;
    private int position;

    public TdsReader(byte[] aData, int aPosition)
    {
        data = aData;
        position = aPosition;
    }

    public bool AtEnd => position >= data.Length;

    public byte Byte() => data[position++];

    public ushort UShort() { ushort v = BitConverter.ToUInt16(data, position); position += 2; return v; }

    public int Int() { int v = BitConverter.ToInt32(data, position); position += 4; return v; }

    public byte[] Bytes(int aCount) { byte[] v = data.AsSpan(position, aCount).ToArray(); position += aCount; return v; }

    public string Unicode(int aChars) => Encoding.Unicode.GetString(Bytes(aChars * 2));

    /// <summary>Reads a parameter's TYPE_INFO and value; NULL gives null.</summary>
    public object Value()
    {
        byte type = Byte();
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: // INTN BITN FLTN MONEYN DATETIMN GUID
            {
                Byte();
                int length = Byte();
                return length == 0 ? null : Decode(type, Bytes(length), 0);
            }
            case 0x6A: case 0x6C: // DECIMALN NUMERICN
            {
                Byte(); Byte();
                byte scale = Byte();
                int length = Byte();
                return length == 0 ? null : Decode(type, Bytes(length), scale);
            }
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD: // (N)VARCHAR (N)CHAR VARBINARY BINARY
            {
                ushort max = UShort();
                // The five skipped bytes are the collation, so every VARCHAR, CHAR and TEXT value
                // is read as code page 1252. SQL Server uses the code page that collation names.
                if (type != 0xA5 && type != 0xAD)
                    Bytes(5);
                byte[] value = max == 0xFFFF ? Plp() : ShortLengthBytes();
                return value == null ? null : Decode(type, value, 0);
            }
            case 0x23: case 0x63: case 0x22: // TEXT NTEXT IMAGE
            {
                Int();
                if (type != 0x22)
                    Bytes(5);
                int length = Int();
                return length == -1 ? null : Decode(type, Bytes(length), 0);
            }
            case 0x62: // SQL_VARIANT
            {
                Int();
                int length = Int();
                if (length <= 0)
                    return null;
                byte baseType = Byte();
                byte[] properties = Bytes(Byte());
                byte scale = (baseType == 0x6A || baseType == 0x6C) ? properties[1] : (byte)0;
                return Decode(baseType, Bytes(length - 2 - properties.Length), scale);
            }
            // Parameters of the date, time, datetime2, datetimeoffset and xml types and
            // table-valued parameters end here with an exception, though SQL Server accepts them.
            default:
                throw new NotSupportedException(string.Format("Parameter type 0x{0:X2} is not supported by this stand-in", type));
        }
    }

    private byte[] ShortLengthBytes()
    {
        ushort length = UShort();
        return length == 0xFFFF ? null : Bytes(length);
    }

    private byte[] Plp()
    {
        ulong total = BitConverter.ToUInt64(data, position);
        position += 8;
        if (total == ulong.MaxValue)
            return null;
        var result = new MemoryStream();
        for (int chunk = Int(); chunk != 0; chunk = Int())
            result.Write(Bytes(chunk));
        return result.ToArray();
    }

    /// <summary>Turns a value's bytes into its .NET value, by TDS type or sql_variant base type.</summary>
    private static object Decode(byte aType, byte[] aData, byte aScale)
    {
        switch (aType)
        {
            case 0x26: case 0x30: case 0x34: case 0x38: case 0x7F: // INTN TINYINT SMALLINT INT BIGINT
                switch (aData.Length)
                {
                    case 1: return (long)aData[0];
                    case 2: return (long)BitConverter.ToInt16(aData);
                    case 4: return (long)BitConverter.ToInt32(aData);
                    default: return BitConverter.ToInt64(aData);
                }
            case 0x68: case 0x32: // BITN BIT
                return aData[0] != 0;
            case 0x6D: case 0x3B: case 0x3E: // FLTN REAL FLOAT
                return aData.Length == 4 ? BitConverter.ToSingle(aData) : BitConverter.ToDouble(aData);
            case 0x6E: case 0x3C: case 0x7A: // MONEYN MONEY SMALLMONEY
                return aData.Length == 4
                    ? BitConverter.ToInt32(aData) / 10000m
                    : (((long)BitConverter.ToInt32(aData, 0) << 32) | BitConverter.ToUInt32(aData, 4)) / 10000m;
            case 0x6F: case 0x3D: case 0x3A: // DATETIMN DATETIME SMALLDATETIME
                return aData.Length == 4
                    ? TokenWriter.BaseDate.AddDays(BitConverter.ToUInt16(aData, 0)).AddMinutes(BitConverter.ToUInt16(aData, 2))
                    : TokenWriter.BaseDate.AddDays(BitConverter.ToInt32(aData, 0)).AddTicks((long)Math.Round(BitConverter.ToUInt32(aData, 4) * (double)TimeSpan.TicksPerSecond / 300));
            case 0x24: // GUID
                return new Guid(aData);
            case 0x6A: case 0x6C: // DECIMAL NUMERIC: sign byte, then the magnitude little-endian
                var magnitude = new System.Numerics.BigInteger(aData.AsSpan(1), isUnsigned: true);
                decimal value = (decimal)magnitude / (decimal)Math.Pow(10, aScale);
                return aData[0] == 1 ? value : -value;
            case 0xA7: case 0xAF: case 0x23: // VARCHAR CHAR TEXT: code page of the collation sent at login
                return Encoding.GetEncoding(1252).GetString(aData);
            case 0xE7: case 0xEF: case 0x63: // NVARCHAR NCHAR NTEXT
                return Encoding.Unicode.GetString(aData);
            case 0xA5: case 0xAD: case 0x22: // VARBINARY BINARY IMAGE
                return aData;
            default:
                throw new NotSupportedException(string.Format("Value type 0x{0:X2} is not supported by this stand-in", aType));
        }
    }
}
