// Stand-in for SQL Server: runs a client's T-SQL on the session's own SQLite connection and writes the reply tokens.
// Only the T-SQL that SyleTec itself sends is turned into SQLite (see Translate); the rest goes to SQLite as it is.
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn;

public sealed class SqlRunner : IDisposable
{
    /// <summary>
    /// A batch switches the mode only when it is nothing but SET NOEXEC ON or OFF. SQL Server also
    /// accepts it among other statements of a batch.
    /// </summary>
    private static readonly Regex NoExec = new Regex(@"^\s*SET\s+NOEXEC\s+(ON|OFF)\s*;?\s*$", RegexOptions.IgnoreCase);
    /// <summary>
    /// Only a SELECT TOP at the very start becomes LIMIT. TOP in a subquery or in INSERT, UPDATE or
    /// DELETE is not translated, though SQL Server accepts it there.
    /// </summary>
    private static readonly Regex Top = new Regex(@"^\s*SELECT\s+TOP\s*\(?\s*(\d+)\s*\)?\s+(.*?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
    private static readonly Regex Identity = new Regex(@"@@IDENTITY\b", RegexOptions.IgnoreCase);
    private static readonly Regex IdentityColumn = new Regex(@"\[?\bint\b\]?\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", RegexOptions.IgnoreCase);
    private static readonly Regex OnPrimary = new Regex(@"\s+ON\s+\[PRIMARY\]", RegexOptions.IgnoreCase);
    private static readonly Regex Dbo = new Regex(@"\[dbo\]\.", RegexOptions.IgnoreCase);
    /// <summary>
    /// Such a primary key becomes only a unique index. Unlike SQL Server's primary key, it does not
    /// refuse NULLs in its columns.
    /// </summary>
    private static readonly Regex AddPrimaryKey = new Regex(
        @"ALTER\s+TABLE\s+(\S+)\s+ADD\s+CONSTRAINT\s+(\S+)\s+PRIMARY\s+KEY\s+(?:NONCLUSTERED|CLUSTERED)?\s*\(([^)]*)\)", RegexOptions.IgnoreCase);
    private static readonly Regex Modifying = new Regex(@"^\s*(INSERT|UPDATE|DELETE|REPLACE)\b", RegexOptions.IgnoreCase);

    private readonly SqliteConnection connection;
    private readonly sqlite3 db;
    private bool noExec;

    public SqlRunner(string aDatabaseFile)
    {
        connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = aDatabaseFile, DefaultTimeout = 30 }.ToString());
        connection.Open();
        db = connection.Handle;
        raw.sqlite3_busy_timeout(db, 10000);
    }

    public void Dispose() => connection.Dispose();

    /// <summary>T-SQL that SyleTec sends, turned into what SQLite runs.</summary>
    public static string Translate(string aSql)
    {
        string sql = Identity.Replace(aSql, "last_insert_rowid()");
        Match top = Top.Match(sql);
        if (top.Success)
            sql = string.Format("SELECT {0} LIMIT {1}", top.Groups[2].Value, top.Groups[1].Value);
        sql = IdentityColumn.Replace(sql, "INTEGER PRIMARY KEY AUTOINCREMENT");
        sql = Dbo.Replace(OnPrimary.Replace(sql, ""), "");
        return AddPrimaryKey.Replace(sql, ";\r\nCREATE UNIQUE INDEX $2 ON $1 ($3);");
    }

    public byte[] RunBatch(string aSql) => Run(aSql, null, TokenWriter.DoneToken);

    public byte[] RunRpc(string aSql, IDictionary<string, object> aParameters) => Run(aSql, aParameters, TokenWriter.DoneInProcToken);

    private byte[] Run(string aSql, IDictionary<string, object> aParameters, byte aDoneToken)
    {
        var w = new TokenWriter();
        bool rpc = aDoneToken == TokenWriter.DoneInProcToken;
        Match noExecMatch = NoExec.Match(aSql);
        try
        {
            if (noExecMatch.Success)
                noExec = string.Equals(noExecMatch.Groups[1].Value, "ON", StringComparison.OrdinalIgnoreCase);
            else
                RunStatements(Translate(aSql), aParameters, w, aDoneToken);
        }
        catch (SqlRunnerException e)
        {
            w.Error(e.Message);
            w.Done(TokenWriter.DoneError, 0, rpc ? TokenWriter.DoneProcToken : TokenWriter.DoneToken);
            return w.ToArray();
        }
        if (rpc)
            w.Done(0, 0, TokenWriter.DoneProcToken);
        else if (!w.EndLastDone())
            w.Done(0, 0);
        return w.ToArray();
    }

    private void RunStatements(string aSql, IDictionary<string, object> aParameters, TokenWriter w, byte aDoneToken)
    {
        string rest = aSql;
        while (!string.IsNullOrWhiteSpace(rest))
        {
            // Each statement is compiled just before it runs, so a syntax error in a later
            // statement shows only after earlier ones have run. SQL Server compiles the whole
            // batch first and then runs none of it.
            if (raw.sqlite3_prepare_v2(db, rest, out sqlite3_stmt statement, out string tail) != raw.SQLITE_OK)
                throw new SqlRunnerException(raw.sqlite3_errmsg(db).utf8_to_string());
            rest = tail;
            if (statement == null)
                continue;
            using (statement)
            {
                if (noExec)
                    continue;
                Bind(statement, aParameters);
                RunStatement(statement, w, aDoneToken);
            }
        }
    }

    private static void Bind(sqlite3_stmt aStatement, IDictionary<string, object> aParameters)
    {
        if (aParameters == null)
            return;
        for (int i = 1; i <= raw.sqlite3_bind_parameter_count(aStatement); i++)
        {
            string name = raw.sqlite3_bind_parameter_name(aStatement, i).utf8_to_string();
            if (name == null || !aParameters.TryGetValue(name, out object value))
                throw new SqlRunnerException(string.Format("Must declare the scalar variable \"{0}\".", name));
            switch (value)
            {
                case null: raw.sqlite3_bind_null(aStatement, i); break;
                case long l: raw.sqlite3_bind_int64(aStatement, i, l); break;
                case bool b: raw.sqlite3_bind_int64(aStatement, i, b ? 1 : 0); break;
                case double d: raw.sqlite3_bind_double(aStatement, i, d); break;
                case float f: raw.sqlite3_bind_double(aStatement, i, f); break;
                // The decimal is stored as a double, so digits beyond about fifteen are lost,
                // where SQL Server's decimal keeps them.
                case decimal m: raw.sqlite3_bind_double(aStatement, i, (double)m); break;
                case string s: raw.sqlite3_bind_text(aStatement, i, s); break;
                case byte[] bytes: raw.sqlite3_bind_blob(aStatement, i, bytes); break;
                case Guid g: raw.sqlite3_bind_blob(aStatement, i, g.ToByteArray()); break;
                case DateTime t: raw.sqlite3_bind_text(aStatement, i, t.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)); break;
            }
        }
    }

    private void RunStatement(sqlite3_stmt aStatement, TokenWriter w, byte aDoneToken)
    {
        int columns = raw.sqlite3_column_count(aStatement);
        long changesBefore = raw.sqlite3_total_changes(db);
        int rc = Step(aStatement);
        if (columns == 0)
        {
            while (rc == raw.SQLITE_ROW)
                rc = Step(aStatement);
            bool modifying = Modifying.IsMatch(raw.sqlite3_sql(aStatement).utf8_to_string());
            w.Done((ushort)(TokenWriter.DoneMore | (modifying ? TokenWriter.DoneCount : 0)), raw.sqlite3_total_changes(db) - changesBefore,
                aDoneToken, modifying ? (ushort)0xC3 : (ushort)0xC1);
            return;
        }

        var names = new List<string>();
        var types = new List<WireType>();
        for (int i = 0; i < columns; i++)
        {
            names.Add(raw.sqlite3_column_name(aStatement, i).utf8_to_string());
            types.Add(ColumnType(aStatement, i, rc == raw.SQLITE_ROW));
        }
        w.ColumnMetadata(names, types);
        long rows = 0;
        for (; rc == raw.SQLITE_ROW; rc = Step(aStatement), rows++)
        {
            w.RowStart();
            for (int i = 0; i < columns; i++)
                w.Value(types[i], ColumnValue(aStatement, i, types[i]));
        }
        w.Done(TokenWriter.DoneMore | TokenWriter.DoneCount, rows, aDoneToken);
    }

    private int Step(sqlite3_stmt aStatement)
    {
        int rc = raw.sqlite3_step(aStatement);
        if (rc != raw.SQLITE_ROW && rc != raw.SQLITE_DONE)
            throw new SqlRunnerException(raw.sqlite3_errmsg(db).utf8_to_string());
        return rc;
    }

    /// <summary>The wire type of a column: its declared type, else the storage class of its first value.</summary>
    private static WireType ColumnType(sqlite3_stmt aStatement, int aColumn, bool aHasRow)
    {
        string declared = raw.sqlite3_column_decltype(aStatement, aColumn).utf8_to_string() ?? "";
        declared = Regex.Replace(declared.ToLowerInvariant(), @"\(.*\)|[\[\]]", "").Trim();
        switch (declared)
        {
            case "uniqueidentifier": return WireType.Guid;
            case "int": case "integer": return WireType.Int4;
            case "bigint": return WireType.Int8;
            case "smallint": return WireType.Int2;
            case "tinyint": return WireType.Int1;
            case "bit": return WireType.Bit;
            case "float": return WireType.Float;
            case "real": return WireType.Real;
            // These columns go out with the money wire type, where SQL Server sends decimal and
            // numeric with their own precision and scale.
            case "decimal": case "numeric": case "money": case "smallmoney": return WireType.Money;
            case "datetime": case "smalldatetime": return WireType.DateTime;
            case "varbinary": case "binary": case "image": case "timestamp": return WireType.VarBinary;
        }
        if (declared.Contains("char") || declared.Contains("text"))
            return WireType.NVarChar;
        switch (aHasRow ? raw.sqlite3_column_type(aStatement, aColumn) : raw.SQLITE_NULL)
        {
            case raw.SQLITE_INTEGER: return WireType.Int8;
            case raw.SQLITE_FLOAT: return WireType.Float;
            case raw.SQLITE_BLOB: return WireType.VarBinary;
            default: return WireType.NVarChar;
        }
    }

    private static object ColumnValue(sqlite3_stmt aStatement, int aColumn, WireType aType)
    {
        if (raw.sqlite3_column_type(aStatement, aColumn) == raw.SQLITE_NULL)
            return null;
        switch (aType)
        {
            case WireType.Int1: case WireType.Int2: case WireType.Int4: case WireType.Int8:
                return raw.sqlite3_column_int64(aStatement, aColumn);
            case WireType.Bit: return raw.sqlite3_column_int64(aStatement, aColumn) != 0;
            case WireType.Real: case WireType.Float: case WireType.Money:
                return raw.sqlite3_column_double(aStatement, aColumn);
            case WireType.DateTime:
                return DateTime.Parse(raw.sqlite3_column_text(aStatement, aColumn).utf8_to_string(), CultureInfo.InvariantCulture);
            case WireType.Guid:
                return raw.sqlite3_column_type(aStatement, aColumn) == raw.SQLITE_BLOB
                    ? new Guid(raw.sqlite3_column_blob(aStatement, aColumn))
                    : Guid.Parse(raw.sqlite3_column_text(aStatement, aColumn).utf8_to_string());
            case WireType.VarBinary: return raw.sqlite3_column_blob(aStatement, aColumn).ToArray();
            default: return raw.sqlite3_column_text(aStatement, aColumn).utf8_to_string();
        }
    }
}

/// <summary>An error the stand-in answers with an ERROR token.</summary>
public sealed class SqlRunnerException : Exception
{
    public SqlRunnerException(string aMessage) : base(aMessage) { }
}
