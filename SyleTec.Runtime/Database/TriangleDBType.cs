/*
 * Fixed lookup table that links each SQL Server column type to a Guid id, a description and a
 * length. Each entry also holds a .NET type, a flag marking that .NET type's preferred SQL type,
 * and the member-info class used to hold its values. The collection constructor fills 23 entries.
 * The static Collection property builds one shared instance on first access, and every static
 * lookup scans it in list order. Lookups go by SqlDbType, by Guid id or by .NET type, and each
 * throws a SyleTecException when nothing matches rather than returning null.
 */
using System;
using System.Data;
using System.Collections.Generic;
using SyleTec.Runtime.Classes;

namespace SyleTec.Runtime.Database
{
  /// <summary>
  /// Defines the relation between SqlDBType, Length and .NET Native Type, MemberInfoType
  /// </summary>
  public class TriangleDBType
  {
    private Guid id;
    /// <summary>
    /// These are the defaults left by the parameterless constructor: NVarChar and object, with a
    /// zero length, no id and no member-info type.
    /// </summary>
    private SqlDbType sqlDBType = SqlDbType.NVarChar;
    private string description;
    private int length;
    private Type nativeType = typeof(object);
    private bool nativeDefault;
    private Type memberInfoType;

    public TriangleDBType() { }

    /// <summary>
    /// The only way to set Length, NativeType, NativeDefault and MemberInfoType, since their
    /// properties have no setters. Id, SqlDBType and Description can also be changed later.
    /// </summary>
    public TriangleDBType(SqlDbType aDBType, string aDescription, Guid aID,int aLength, Type aNativeType, bool aNativeDefault, Type aMemberInfoType)
    {
      this.sqlDBType = aDBType;
      this.description = aDescription;
      this.id = aID;
      this.length = aLength;
      this.nativeType = aNativeType;
      this.nativeDefault = aNativeDefault;
      this.memberInfoType = aMemberInfoType;
    }

    public Guid Id
    {
      get { return id; }
      set { id = value; }
    }
    public SqlDbType SqlDBType
    {
      get { return sqlDBType; }
      set { sqlDBType = value; }
    }
    public string Description
    {
      get { return description; }
      set { description = value; }
    }
    public int Length
    {
      get { return length; }
    }
    public Type NativeType
    {
      get { return nativeType; }
    }
    public bool NativeDefault
    {
      get { return nativeDefault; }
    }
    public Type MemberInfoType
    {
      get { return memberInfoType; }
    }
  }

  /// <summary>
  /// Database Type Constant GUID's
  /// </summary>
  public class DBTypeConstants
  {
    public DBTypeConstants() { }
    /// <summary>
    /// Ids that tie the table entries to their SQL types. GetDBType(Guid) and the helpers built on
    /// it match against these values, and each table entry uses a different one, so a lookup by id
    /// finds one row.
    /// </summary>
    internal static Guid NVarcharId = new Guid("7250D0DC-F428-4f89-B2B8-A7BB3DC4991E");
    internal static Guid IntId = new Guid("51603CE8-D4AA-4ad7-907A-F92AF4602BEB");
    internal static Guid UniqueIdentifierId = new Guid("A136BD87-C28C-45d0-BFDE-A7C9081D8C04");
    internal static Guid FloatId = new Guid("DADD88EC-530E-43cc-8C04-D425FEE2092E");
    internal static Guid ImageId = new Guid("6A4702AB-CB24-4beb-B0B8-C02D908B9522");
    internal static Guid NTextId = new Guid("F6771803-01C8-4160-BEDE-61F59D9D725F");
    internal static Guid TextId = new Guid("5A422B59-64C0-4489-901F-C7C65639ADB4");
    internal static Guid VarCharId = new Guid("A69D4F32-696E-4493-AEC7-11749CCFB035");
    internal static Guid CharId = new Guid("6AE9120C-47E6-4cc9-A290-73A15E755AF0");
    internal static Guid VariantId = new Guid("9DF9712D-F005-42a3-9834-1B40E4CA7BE0");
    internal static Guid BigIntId = new Guid("E1AF9476-F802-430f-9855-044E070F8F36");
    internal static Guid DecimalId = new Guid("6034DBD8-9E41-4103-BAFA-11939D755D7F");
    internal static Guid MoneyId = new Guid("99DC5BB2-5E66-4bcb-9483-F812969737EB");
    internal static Guid DatetimeId = new Guid("BCE43D28-2F3E-4fc0-B92C-BA6C0A050D3C");
    internal static Guid BitId = new Guid("42584395-3349-4b12-B945-D94A2620FFE1");
    internal static Guid NcharId = new Guid("8E67DB05-A861-48d2-AC1C-D6EB4F312C01");
    internal static Guid RealId = new Guid("F93C360E-8A75-4d12-AD4C-A1D95E786459");
    internal static Guid SmalldatetimeId = new Guid("049CC1BE-026D-4c5b-AF35-99F05FF9DF31");
    internal static Guid SmallintId = new Guid("2228B55D-F000-425c-9354-D1C506E4AA6C");
    internal static Guid SmallmoneyId = new Guid("189F699C-F816-49ac-9E0E-2038AA1CA286");
    internal static Guid TimestampId = new Guid("C2B95A52-5A67-4d72-83D6-D28124BD0673");
    internal static Guid TinyIntId = new Guid("430C3C33-2F0C-49ff-B041-DB727D5261F4");
    internal static Guid VarbinaryId = new Guid("E430880A-55F8-4542-8952-BCB9A4F89183");
  }

  /// <summary>
  /// TrianbleDBType Collection class
  /// </summary>
  public class TriangleDBTypeCollection : List<TriangleDBType>
  {
    /// <summary>
    /// Shared instance behind Collection; it stays null until the first access builds it.
    /// </summary>
    private static TriangleDBTypeCollection dbTypeCollection;

    /// <summary>
    /// Constructor filling the DBType Collection
    /// </summary>
    public TriangleDBTypeCollection()
    {
      // Lookups scan in this order and stop at the first match. Each SqlDbType and each id appears
      // once, and each .NET type has exactly one entry with NativeDefault true, which is the one
      // GetSqlDBType(Type) picks.
      this.Add(new TriangleDBType(SqlDbType.UniqueIdentifier, "uniqueIdentifier", DBTypeConstants.UniqueIdentifierId,  16, typeof(Guid), true, typeof(GuidMemberInfo)));
      // varchar is the default for string. nvarchar, char, ntext, nchar and text map back to
      // string but are never chosen from it.
      this.Add(new TriangleDBType(SqlDbType.VarChar, "varchar", DBTypeConstants.VarCharId,  -1, typeof(string), true, typeof(StringMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.NVarChar, "nvarchar", DBTypeConstants.NVarcharId,  -1, typeof(string), false, typeof(StringMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.Char, "char", DBTypeConstants.CharId,  -1, typeof(string), false, typeof(StringMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.Int, "int", DBTypeConstants.IntId,  4, typeof(int), true, typeof(IntMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.BigInt, "bigint", DBTypeConstants.BigIntId,  4, typeof(long), true, typeof(LongMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.Decimal, "decimal", DBTypeConstants.DecimalId,  4, typeof(decimal), true, typeof(DecimalMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.Float, "float", DBTypeConstants.FloatId,  8, typeof(double), true, typeof(DoubleMemberInfo)));
      // money and smallmoney share decimal with the decimal entry but are not defaults, so
      // typeof(decimal) resolves to SqlDbType.Decimal.
      this.Add(new TriangleDBType(SqlDbType.Money, "money", DBTypeConstants.MoneyId,  4, typeof(decimal), false, typeof(DecimalMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.NText, "ntext", DBTypeConstants.NTextId,  16, typeof(string), false, typeof(StringMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.Image, "image", DBTypeConstants.ImageId,  16, typeof(byte[]), false, typeof(ByteArrayMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.Bit, "bit", DBTypeConstants.BitId,  16, typeof(bool), true, typeof(BoolMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.NChar, "nchar", DBTypeConstants.NcharId,  16, typeof(string), false, typeof(StringMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.Real, "real", DBTypeConstants.RealId,  16, typeof(float), true, typeof(FloatMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.SmallInt, "smallint", DBTypeConstants.SmallintId,  16, typeof(short), true, typeof(ShortMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.Variant, "sql_variant", DBTypeConstants.VariantId,  -1, typeof(object), true, typeof(ObjectMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.Text, "text", DBTypeConstants.TextId,  16, typeof(string), false, typeof(StringMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.DateTime, "datetime", DBTypeConstants.DatetimeId,  4, typeof(DateTime), true, typeof(DateTimeMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.SmallDateTime, "smalldatetime", DBTypeConstants.SmalldatetimeId,  4, typeof(DateTime), false, typeof(DateTimeMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.SmallMoney, "smallmoney", DBTypeConstants.SmallmoneyId,  4, typeof(decimal), false, typeof(DecimalMemberInfo)));
      // image and timestamp are not defaults for byte[], so typeof(byte[]) resolves to the
      // varbinary entry.
      this.Add(new TriangleDBType(SqlDbType.Timestamp, "timestamp", DBTypeConstants.TimestampId,  16, typeof(byte[]),  false, typeof(ByteArrayMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.TinyInt, "tinyint", DBTypeConstants.TinyIntId,  4, typeof(byte), true, typeof(ByteMemberInfo)));
      this.Add(new TriangleDBType(SqlDbType.VarBinary, "varbinary", DBTypeConstants.VarbinaryId,  4, typeof(byte[]), true, typeof(ByteArrayMemberInfo)));
    }

    /// <summary>
    /// Builds the shared table on first read and returns the same instance afterwards. Entries
    /// added to or removed from it change the results of every static lookup.
    /// </summary>
    public static TriangleDBTypeCollection Collection
    {
      get
      {
        if(dbTypeCollection == null)
          dbTypeCollection = new TriangleDBTypeCollection();

        return dbTypeCollection;
      }
    }

    /// <summary>
    /// Get the native .NET type for a SqlDBType
    /// </summary>
    /// <param name="aSqlDBType">SQL Database Type</param>
    /// <returns>Native Type</returns>
    public static Type GetNativeType(SqlDbType aSqlDBType)
    {
      // Each SqlDbType appears in exactly one entry, so the first match is the only one. A
      // SqlDbType absent from the table, such as Xml, throws.
      foreach(TriangleDBType rec in Collection)
      {
        if(rec.SqlDBType == aSqlDBType)
          return rec.NativeType;
      }
      throw new SyleTecException(String.Format("Native type not found for: {0}", aSqlDBType.ToString()));
    }

    /// <summary>
    /// Get DB Type
    /// </summary>
    /// <param name="aSqlDBType">SQL Database Type</param>
    /// <returns>TriangleDBType</returns>
    public static TriangleDBType GetDBType(SqlDbType aSqlDBType)
    {
      // Returns the shared entry itself, so changing its Id, SqlDBType or Description through the
      // setters affects every later lookup.
      foreach(TriangleDBType rec in Collection)
      {
        if(rec.SqlDBType == aSqlDBType)
          return rec;
      }
      throw new SyleTecException(String.Format("TriangleDBType not found by SqlDbType: {0}", aSqlDBType.ToString()));
    }

    /// <summary>
    /// Get DB Type
    /// </summary>
    /// <param name="aDBTypeId">Database Type Identifier</param>
    /// <returns>TriangleDBType</returns>
    public static TriangleDBType GetDBType(Guid aDBTypeId)
    {
      // An id that no entry carries throws, with the id in the message.
      foreach(TriangleDBType rec in Collection)
      {
        if(rec.Id == aDBTypeId)
          return rec;
      }
      throw new SyleTecException(String.Format("TriangleDBType not found: {0}", aDBTypeId.ToString()));
    }

    /// <summary>
    /// Get SQL DB Type
    /// </summary>
    /// <param name="aDBTypeId">Database Type Identifier</param>
    /// <returns>SqlDbType</returns>
    public static SqlDbType GetSqlDBType(Guid aDBTypeId)
    {
      // Throws through GetDBType when the id is unknown; GetDBTypeLength and GetDBTypeDescription
      // follow the same path.
      TriangleDBType dbType = GetDBType(aDBTypeId);
      return dbType.SqlDBType;
    }

    /// <summary>
    /// Get SQL DB Type
    /// </summary>
    /// <param name="aNativeType">.NET Native Type</param>
    /// <returns>SqlDbType</returns>
    public static SqlDbType GetSqlDBType(Type aNativeType)
    {
      // Only entries flagged NativeDefault qualify, so typeof(DateTime) returns DateTime and never
      // SmallDateTime. A type with no flagged entry, such as typeof(char), throws.
      foreach(TriangleDBType rec in Collection)
      {
        if(rec.NativeType == aNativeType && rec.NativeDefault)
          return rec.SqlDBType;
      }

      throw new SyleTecException("SQLDBType not found for: "+aNativeType.ToString());
    }

    /// <summary>
    /// Get DB Type Length
    /// </summary>
    /// <param name="aDBTypeId">Database Type Identifier</param>
    /// <returns>Integer</returns>
    public static int GetDBTypeLength(Guid aDBTypeId)
    {
      // Reads the Length stored in the table; for example, the int entry yields 4 and the varchar
      // entry yields -1.
      return GetDBType(aDBTypeId).Length;
    }

    /// <summary>
    /// Get DB Type Description
    /// </summary>
    /// <param name="aDBTypeId">Database Type Identifier</param>
    /// <returns>Description</returns>
    public static string GetDBTypeDescription(Guid aDBTypeId)
    {
      return GetDBType(aDBTypeId).Description;
    }

    /// <summary>
    /// Get MemberInfoType
    /// </summary>
    /// <param name="aNativeType">.NET Native Type</param>
    /// <returns>Type</returns>
    public static Type GetMemberInfoType(Type aNativeType)
    {
      // Takes the first entry with the same .NET type regardless of NativeDefault. The repeated
      // types map to one member-info class anyway; for example, decimal, money and smallmoney all
      // give DecimalMemberInfo, so the order does not change the result.
      foreach(TriangleDBType rec in Collection)
      {
        if(rec.NativeType == aNativeType)
          return rec.MemberInfoType;
      }
      throw new SyleTecException("No MemberInfoType Found for: "+aNativeType.Name);
    }
  }
}
