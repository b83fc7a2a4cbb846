/*
 * Gives a RichTextBox live SQL syntax coloring. On every text change it resets all formatting to
 * black, then repaints the matches of nine regular expressions, each in its own color. The
 * constructor builds three word lists of RegexEntry items and joins each list into one alternation
 * string. It compiles those strings and five fixed patterns into a dictionary keyed by the *_ID
 * constants, which ParseText reads, so this setup must finish before any text is parsed.
 * Repainting runs between BeginUpdate and EndUpdate, which nest through a counter and turn drawing
 * and change notifications off only for the outermost pair. The passes run in a fixed order, and
 * each pass overwrites earlier colors where matches overlap.
 */
using System;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using SyleTec.Runtime.Classes;
using SyleTec.Runtime.Utils;

namespace SyleTec.Design.Controls {
    #region RichTextBoxSqlParser

    /// <summary>
    /// ToolboxItem(false) keeps this control out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class TriangleSqlTextBox : RichTextBox {

        #region Dichiarazione Variabili

        /// <summary>
        /// Keys into regExpCache, one per pattern. The values only need to be distinct, because a
        /// pattern's priority comes from its place in ParseText's pass order, not from its key.
        /// </summary>
        private const string KEYWORD_ID = "1";
        private const string FUNCTION_ID = "2";
        private const string OPERATOR_ID = "3";
        /// <summary>
        /// Block comments and -- line comments have separate patterns but share commentColor.
        /// </summary>
        private const string COMMENT_ID = "4";
        private const string COMMENT_ID2 = "5";
        private const string PARAM_ID = "6";
        private const string STRING_ID = "7";
        /// <summary>
        /// Both bracket patterns are painted in ForeColor. This undoes any keyword, function or
        /// operator color on text inside square brackets.
        /// </summary>
        private const string BRACKET_ID = "8";
        private const string BRACKET_ID2 = "9";

        /// <summary>
        /// Win32 message whose wParam turns drawing of the window off (0) or back on (1).
        /// BeginUpdate and EndUpdate use it.
        /// </summary>
        private const int WM_SETREDRAW = 0x000B;
        /// <summary>
        /// WM_USER (0x0400) plus 69 is the rich edit message that replaces the control's event
        /// mask. Sending 0 switches the control's notifications off while the text is recolored.
        /// </summary>
        private const int EM_SETEVENTMASK = 0x0400 + 69;

        /// <summary>
        /// Colors for the passes. Nothing in this class assigns them after construction. Text that
        /// no pattern matches stays black from the reset in ParseText.
        /// </summary>
        private Color keywordColor = Color.Blue;
        private Color operatorColor = Color.Gray;
        private Color functionColor = Color.Fuchsia;
        private Color stringColor = Color.Red;
        private Color commentColor = Color.Teal;
        private Color parameterColor = Color.Chocolate;

        /// <summary>
        /// Nesting depth of BeginUpdate calls. Window messages are sent only when the counter goes
        /// from 0 to 1 and when it returns to 0.
        /// </summary>
        private int updating = 0;
        /// <summary>
        /// Event mask returned when the outermost BeginUpdate cleared it; the matching EndUpdate
        /// sends it back.
        /// </summary>
        private int oldEventMask = 0;

        /// <summary>
        /// Word lists filled by the Create*List methods in the constructor and read by
        /// CompileKeywords. After the pattern strings are built, nothing else reads them.
        /// </summary>
        private List<RegexEntry> keywords;
        private List<RegexEntry> operators;
        private List<RegexEntry> functions;

        /// <summary>
        /// Alternation strings built from the lists. CacheExpressions compiles them, so they must
        /// be set before it runs.
        /// </summary>
        private string functionsText;
        private string operatorsText;
        private string keywordsText;

        /// <summary>
        /// Compiled patterns keyed by the *_ID constants. ProcessRegex indexes it directly, so a
        /// key that was never cached throws KeyNotFoundException.
        /// </summary>
        Dictionary<string, Regex> regExpCache;
        #endregion

        public TriangleSqlTextBox() {
            // Double buffering cuts flicker when the control paints; UpdateStyles applies the new
            // style bit.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            // Created before anything can reach ParseText, which reads it through ProcessRegex.
            this.regExpCache = new Dictionary<string, Regex>();


            // Lines are not wrapped, so each line of SQL stays on one visual row.
            this.WordWrap = false;

            // The lists must exist before CompileKeywords joins them; otherwise CreateRegExString
            // would read Count on a null list.
            CreateKeywordList();
            CreateFunctionList();
            CreateOperatorList();


            // Seems to make it so that URLs aren't turned blue 
            this.DetectUrls = false;
            // Order matters here. CompileKeywords turns the lists into pattern strings, and
            // CacheExpressions then compiles them. Swapping the two would pass null pattern text
            // to the Regex constructor, which throws.
            CompileKeywords();
            CacheExpressions();
            // The Tab key inserts a tab into the text instead of moving focus to the next control.
            this.AcceptsTab = true;


            // Reading Handle in these calls creates the window handle if it does not exist yet.
            // The pair sends the disable and re-enable messages once and leaves the counter back
            // at 0.
            BeginUpdate();
            EndUpdate();
        }

        #region Controlli Personalizzati

        /// <summary>
        /// Assigning Text recolors right after the base assignment. Edits made by typing reach
        /// ParseText through OnTextChanged instead.
        /// </summary>
        public override string Text {
            get {
                return base.Text;
            }
            set {
                base.Text = value;
                ParseText();
            }
        }

        /// <summary>
        /// Colors first, then raises TextChanged through the base call, so TextChanged subscribers
        /// see text that is already colored.
        /// </summary>
        protected override void OnTextChanged(EventArgs e) {
            ParseText();
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Calls nest. Begin, Begin, End, End moves the counter 1, 2, 1, 0, and only the first
        /// Begin and the last End send messages. Every BeginUpdate must be paired with an
        /// EndUpdate, or drawing stays off.
        /// </summary>
        public void BeginUpdate() {
            updating++;
            if (updating > 1) return;
            // Clears the event mask, so the selection and color changes in ParseText send no
            // change notifications and cannot re-enter OnTextChanged. The previous mask is kept in
            // oldEventMask for EndUpdate.
            oldEventMask = Win32Helper.SendWindowsMessage(new HandleRef(this, this.Handle), EM_SETEVENTMASK, 0, 0);
            // Stops the control from drawing each intermediate selection while the passes run.
            Win32Helper.SendWindowsMessage(new HandleRef(this, this.Handle), WM_SETREDRAW, 0, 0);
        }

        public void EndUpdate() {
            updating--;
            if (updating > 0) return;
            // Drawing is turned back on before the event mask is restored. Turning drawing on does
            // not repaint by itself, which is why ParseText calls Refresh afterwards.
            Win32Helper.SendWindowsMessage(new HandleRef(this, this.Handle), WM_SETREDRAW, 1, 0);
            // Restores the mask saved by the outermost BeginUpdate.
            Win32Helper.SendWindowsMessage(new HandleRef(this, this.Handle), EM_SETEVENTMASK, 0, oldEventMask);
        }

        #endregion

        #region Processamento

        /// <summary>
        /// Recolors the whole text on every call, so its cost grows with text length and match
        /// count, not with the size of the edit that triggered it.
        /// </summary>
        private void ParseText() {
            // Suspend updates and save the selection
            BeginUpdate();

            // Caret position, restored at the end because every pass moves the selection.
            int pos = this.SelectionStart;

            // This is a brutal method since it clears out
            // the formatting in each pass.  Doing this
            // makes sure that the resulting text is
            // formatted correctly
            this.SelectAll();
            // Resets every character to black before the passes, so colors on text that no longer
            // matches a pattern disappear.
            this.SelectionColor = Color.Black;

            // Process the reg expressions from the
            // caches...
            ProcessRegex(KEYWORD_ID, Text, keywordColor);
            // Parameters are painted after keywords, so a parameter whose name is also a keyword
            // ends up in the parameter color.
            ProcessRegex(PARAM_ID, Text, parameterColor);
            // A word that is in both the keyword list and the function list ends up in the
            // function color, because this pass runs later.
            ProcessRegex(FUNCTION_ID, Text, functionColor);
            ProcessRegex(OPERATOR_ID, Text, operatorColor);
            // Comments are painted after operators. In a line ending with -- IN, the operator pass
            // first paints the dashes and IN gray, and this pass then repaints the whole comment
            // teal.
            ProcessRegex(COMMENT_ID, Text, commentColor);
            ProcessRegex(COMMENT_ID2, Text, commentColor);
            // Strings come after all the word and symbol passes. In SELECT 'FROM x', the keyword
            // pass first paints FROM blue, then this pass repaints 'FROM x' red.
            ProcessRegex(STRING_ID, Text, stringColor);
            // The bracket passes run last and use ForeColor, so a name such as [Table] is not left
            // in the keyword color.
            ProcessRegex(BRACKET_ID, Text, ForeColor);
            ProcessRegex(BRACKET_ID2, Text, ForeColor);

            // Restore the state...
            this.SelectionStart = pos;
            // Collapses the selection to the saved caret. The black color set next then applies to
            // text typed at the caret, so it does not take the color of a neighbouring token.
            this.SelectionLength = 0;

            // clear the damn selection
            this.SelectionColor = Color.Black;
            EndUpdate();

            // Needed because turning drawing back on in EndUpdate does not repaint the control by
            // itself.
            this.Refresh();
        }

        /// <summary>
        /// Convenience instantiation
        /// </summary>
        /// <param name="aRegExpString"></param>
        /// <returns></returns>
        private static Regex CreateExpression(string aRegExpString) {
            // IgnoreCase lets the upper- and lower-case entries in the lists match text in any
            // case. Compiled builds the pattern into IL: this costs time here but speeds up the
            // matching that runs on every text change.
            var regex = new Regex(aRegExpString, RegexOptions.IgnoreCase | RegexOptions.Compiled);

            // Runs one throwaway match on a single space and discards the result, so each regex
            // has been run once before ParseText first uses it.
            regex.Match(" ");
            return regex;
        }

        /// <summary>
        /// Fills regExpCache with all nine patterns. The three list patterns depend on
        /// CompileKeywords having run first.
        /// </summary>
        private void CacheExpressions() {
            regExpCache[KEYWORD_ID] = CreateExpression(keywordsText);
            regExpCache[FUNCTION_ID] = CreateExpression(functionsText);
            regExpCache[OPERATOR_ID] = CreateExpression(operatorsText);
            regExpCache[COMMENT_ID] = CreateExpression(@"/\*.*?\*/");
            // (?m) makes $ match at each line end, so a match runs from -- to the end of its own
            // line only.
            regExpCache[COMMENT_ID2] = CreateExpression(@"(?m)--.*$");
            // Needs one non-@ character before the @. The \B makes that character a non-word one,
            // and it becomes part of the match and is colored too: in x = @id the span is " @id".
            // For @@ROWCOUNT neither @ qualifies, so @@ names are not painted as parameters.
            regExpCache[PARAM_ID] = CreateExpression(@"[^@]\B@\b[\w]*\b");
            // Matches quoted text on a single line. A doubled quote splits a literal into two
            // matches: 'it''s' gives 'it' and 's', which together still cover the whole literal.
            regExpCache[STRING_ID] = CreateExpression(@"'[^'\r\n]*'");
            // Square-bracket text; the last two passes paint it in ForeColor.
            regExpCache[BRACKET_ID] = CreateExpression(@"\[[^]]*$");
            // The greedy [^\r\n]* runs from the first [ to the last ] on a line. In [a] = [b], the
            // whole span including " = " is painted in ForeColor.
            regExpCache[BRACKET_ID2] = CreateExpression(@"\[[^\r\n]*]");
        }

        /// <summary>
        /// Selects each match of one cached pattern and sets its color to aColor. aRegExpression is
        /// a key into regExpCache, not a pattern. ParseText wraps these calls in
        /// BeginUpdate/EndUpdate, because every match changes the selection.
        /// </summary>
        private void ProcessRegex(string aRegExpression, string aText, Color aColor) {
            // EXPENSIVE:  Match Collect
            var regExp = regExpCache[aRegExpression];

            // Walks the matches with NextMatch. Each search starts where the previous match ended,
            // so matches of one pattern never overlap.
            for (Match m = regExp.Match(aText); m.Success; m = m.NextMatch()) {
                this.SelectionStart = m.Index;
                this.SelectionLength = m.Length;
                this.SelectionColor = aColor;
            }

        }

        /// <summary>
        /// Joins each entry's FormattedEntry with |, with nothing after the last one: entries
        /// giving A, B and C yield A|B|C. An empty list yields an empty pattern, which matches a
        /// zero-length span at every position. The regex engine tries alternatives left to right,
        /// so at a given position the earliest listed entry that matches wins.
        /// </summary>
        private static string CreateRegExString(List<RegexEntry> aEntries) {
            string result = "";
            for (int t = 0; t < aEntries.Count; t++) {
                if (t == aEntries.Count - 1) result += aEntries[t].FormattedEntry;
                else result += aEntries[t].FormattedEntry + "|";
            }
            return result;
        }

        /// <summary>
        /// Must run after the three Create*List calls and before CacheExpressions.
        /// </summary>
        private void CompileKeywords() {
            keywordsText = CreateRegExString(keywords);
            functionsText = CreateRegExString(functions);
            operatorsText = CreateRegExString(operators);

        }

        /// <summary>
        /// Liste delle funzioni SQL.
        /// </summary>
        private void CreateFunctionList() {
            // Built once per control. Each entry's RegexEntryFormat, Whole or Suffix, is passed to
            // RegexEntry, which turns the name into the pattern text that CreateRegExString joins.
            functions = new List<RegexEntry>();

            functions.Add(new RegexEntry("LEFT", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("RIGHT", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("CAST", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("CONVERT", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("ISNULL", RegexEntryFormat.Whole));

            //String
            functions.Add(new RegexEntry("ASCII", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("SOUNDEX", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("PATINDEX", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("SPACE", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("CHARINDEX", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("REPLACE", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("STR", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("DIFFERENCE", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("QUOTENAME", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("STUFF", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("REPLICATE", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("SUBSTRING", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("LEN", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("REVERSE", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("UNICODE", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("LOWER", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("UPPER", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("LTRIM", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("RTRIM", RegexEntryFormat.Whole));

            //Interne Funktionen
            functions.Add(new RegexEntry("DATEFIRST", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("OPTIONS", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("DBTS", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("REMSERVER", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("LANGID", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("SERVERNAME", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("LANGUAGE", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("SERVICENAME", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("LOCK_TIMEOUT", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("SPID", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("MAX_CONNECTIONS", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("TEXTSIZE", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("MAX_PRECISION", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("VERSION", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("NESTLEVEL", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("CURSOR_ROWS", RegexEntryFormat.Suffix));
            // CURSOR_STATUS is the only Whole entry in this group; the others use Suffix.
            functions.Add(new RegexEntry("CURSOR_STATUS", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("FETCH_STATUS", RegexEntryFormat.Suffix));

            //Date time
            functions.Add(new RegexEntry("DATEADD", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("DATEDIFF", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("DATENAME", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("DATEPART", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("DAY", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("GETDATE", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("GETUTCDATE", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("MONTH", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("YEAR", RegexEntryFormat.Whole));

            //Math
            functions.Add(new RegexEntry("ABS", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("DEGREES", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("RAND", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("ACOS", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("EXP", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("ROUND", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("ASIN", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("FLOOR", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("SIGN", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("ATAN", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("LOG", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("SIN", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("ATN2", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("LOG10", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("SQUARE", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("CEILING", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("PI", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("SQRT", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("COS", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("POWER", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("TAN", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("COT", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("RADIANS", RegexEntryFormat.Whole));

            //Metadata
            functions.Add(new RegexEntry("COL_LENGTH", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("COL_NAME", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("FULLTEXTCATALOGPROPERTY", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("COLUMNPROPERTY", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("FULLTEXTSERVICEPROPERTY", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("DATABASEPROPERTY", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("INDEX_COL", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("DATABASEPROPERTYEX", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("INDEXKEY_PROPERTY", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("DB_ID INDEXPROPERTY", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("DB_NAME", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("OBJECT_ID", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("FILE_ID", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("OBJECT_NAME", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("FILE_NAME", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("OBJECTPROPERTY", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("FILEGROUP_ID", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("PROCID", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("FILEGROUP_NAME", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("SQL_VARIANT_PROPERTY", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("FILEGROUPPROPERTY", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("TYPEPROPERTY", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("FILEPROPERTY", RegexEntryFormat.Whole));

            //Security
            functions.Add(new RegexEntry("IS_SRVROLEMEMBER", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("SUSER_SID", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("SUSER_SNAME", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("USER_ID", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("USER", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("IS_MEMBER", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("APP_NAME", RegexEntryFormat.Whole));

            //System
            functions.Add(new RegexEntry("CASE", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("CAST", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("CONVERT", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("COALESCE", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("COLLATIONPROPERTY", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("CURRENT_TIMESTAMP", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("CURRENT_USER", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("DATALENGTH", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("ERROR", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("FORMATMESSAGE", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("GETANSINULL", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("HOST_ID", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("HOST_NAME", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("IDENT_CURRENT", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("IDENT_INCR", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("IDENT_SEED", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("IDENTITY", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("ISDATE", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("ISNULL", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("ISNUMERIC", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("NEWID", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("NULLIF", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("PARSENAME", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("PERMISSIONS", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("ROWCOUNT", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("SCOPE_IDENTITY", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("SERVERPROPERTY", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("SESSIONPROPERTY", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("SESSION_USER", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("STATS_DATE", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("SYSTEM_USER", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("TRANCOUNT", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("USER_NAME", RegexEntryFormat.Whole));

            //Sistema Performance
            functions.Add(new RegexEntry("CONNECTIONS", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("PACK_RECEIVED", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("CPU_BUSY", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("PACK_SENT", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("TIMETICKS", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("IDLE", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("TOTAL_ERRORS", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("IO_BUSY", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("TOTAL_READ", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("PACKET_ERRORS", RegexEntryFormat.Suffix));
            functions.Add(new RegexEntry("TOTAL_WRITE", RegexEntryFormat.Suffix));

            //Text and Image
            functions.Add(new RegexEntry("TEXTPTR", RegexEntryFormat.Whole));
            functions.Add(new RegexEntry("TEXTVALID", RegexEntryFormat.Whole));
        }

        /// <summary>
        /// Liste degli operatori SQL.
        /// </summary>
        private void CreateOperatorList() {
            // Every entry ends up inside one alternation, so regex metacharacters are escaped: \+,
            // \*, \(, \), \|, \^ and \. stand for the literal symbols. The characters =, <, >, -,
            // /, %, & and ~ need no escape outside a character class.
            operators = new List<RegexEntry>();

            //Queries
            operators.Add(new RegexEntry(@"JOIN", RegexEntryFormat.Whole));
            operators.Add(new RegexEntry(@"IN", RegexEntryFormat.Whole));
            operators.Add(new RegexEntry("=", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry(">", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry("<", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry(@"\+", RegexEntryFormat.Symbol));
            // A single - is also how a -- comment starts. The comment pass runs later and repaints
            // those dashes teal.
            operators.Add(new RegexEntry("-", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry("/", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry(@"\*", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry(@"NOT", RegexEntryFormat.Whole));
            operators.Add(new RegexEntry("%", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry(@"\^", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry("&", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry(@"\*", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry(@"\(", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry(@"\)", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry(@"OUTER", RegexEntryFormat.Whole));
            operators.Add(new RegexEntry(@"!=", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry(@"!<", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry(@"!>", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry(@"~", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry(@"LIKE", RegexEntryFormat.Whole));
            operators.Add(new RegexEntry(@"ALL", RegexEntryFormat.Whole));
            operators.Add(new RegexEntry(@"\|", RegexEntryFormat.Symbol));
            operators.Add(new RegexEntry(@"SOME", RegexEntryFormat.Whole));
            operators.Add(new RegexEntry(@"ANY", RegexEntryFormat.Whole));
            operators.Add(new RegexEntry(@"\.", RegexEntryFormat.Symbol));
            // Written in lower case here, yet matched in any case because of IgnoreCase.
            operators.Add(new RegexEntry(@"out", RegexEntryFormat.Whole));
            operators.Add(new RegexEntry(@"NULL", RegexEntryFormat.Whole));
        }

        /// <summary>
        /// Liste delle keywords SQL.
        /// </summary>
        private void CreateKeywordList() {
            // Data types and statement words share keywordColor. Matching ignores case, so writing
            // an entry in upper or lower case here makes no difference to what it matches.
            keywords = new List<RegexEntry>();

            //Data Types
            keywords.Add(new RegexEntry(@"bigint", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"int", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"smallint", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"tinyint", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"bit", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"decimal", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"numeric", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"money", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"smallmoney", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"float", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"real", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"datetime", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"smalldatetime", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"char", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"varchar", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"text", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"nchar", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"nvarchar", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"ntext", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"binary", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"varbinary", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"image", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"cursor", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"sql_variant", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"table", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"timestamp", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"uniqueidentifier", RegexEntryFormat.Whole));

            keywords.Add(new RegexEntry(@"is", RegexEntryFormat.Whole));

            keywords.Add(new RegexEntry(@"ALTER", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"TABLE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"COLUMN", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"precision", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"COLLATE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"ADD", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"DROP", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"ROWGUIDCOL", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"AS", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"NO", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"WITH", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"CHECK", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"NOCHECK", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"CONSTRAINT", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"TRIGGER", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"INTO", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"VALUES", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"DEFAULT", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"PRIMARY", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"KEY", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"UNIQUE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"CLUSTERED", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"NONCLUSTERED", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"FILLFACTOR", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"filegroup", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"FOREIGN", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"REFERENCES", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"ON", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"DELETE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"CASCADE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"NO", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"ACTION", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"UPDATE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"FOR", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"REPLICATION", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"INSERT", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"SELECT", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"CREATE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"VIEW", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"UNION", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"HAVING", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"IGNORE", RegexEntryFormat.Whole));

            keywords.Add(new RegexEntry(@"EXEC", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"EXECUTE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"LOAD", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"UNLOAD", RegexEntryFormat.Whole));

            keywords.Add(new RegexEntry(@"TRAN", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"COMMIT", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"ROLLBACK", RegexEntryFormat.Whole));


            //Misc.
            keywords.Add(new RegexEntry(@"BEGIN", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"TRANSACTION", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"END", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"IF", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"ELSE", RegexEntryFormat.Whole));

            keywords.Add(new RegexEntry(@"DECLARE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"SET", RegexEntryFormat.Whole));


            keywords.Add(new RegexEntry(@"RULE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"INDEX", RegexEntryFormat.Whole));

            keywords.Add(new RegexEntry(@"XML", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"ID", RegexEntryFormat.Whole));

            keywords.Add(new RegexEntry(@"CURSOR", RegexEntryFormat.Whole));

            keywords.Add(new RegexEntry(@"NEXT", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"PRIOR", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"FIRST", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"LAST", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"TRUNCATE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"EXPAND", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"CLEAR", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"CLOSE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"DISTRIBUTED", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"WORK", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"FETCH", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"CONNECTION", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"CONNECT", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"PRINT", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"OPEN", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"PREPARE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"OPTION", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"FETCHBUFFER", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"CURSORTYPE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"CONCURRENCY", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"SCROLLOPTION", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"SCROLL", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"ANSI_DEFAULTS", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"CURSOR_CLOSE_ON_COMMIT", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"BACKUP", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"RESTORE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"DESC", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"SECTION", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"RETURN", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"FUNCTION", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"PROCEDURE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"EXCEPT", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"BULK", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"FULL", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"AFTER", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"INSTEAD", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"OF", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"OPENQUERY", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"OPENROWSET", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"CUBE", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"STATISTICS", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"UPDATETEXT", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"UPDLOCK", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"USE", RegexEntryFormat.Whole));



            // A word listed here can still end up in another color when a later pass also matches
            // it; for example, [NAME] in brackets takes ForeColor.
            keywords.Add(new RegexEntry(@"NAME", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"FROM", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"INNER", RegexEntryFormat.Whole));
            keywords.Add(new RegexEntry(@"WHERE", RegexEntryFormat.Whole));
        }

        #endregion

    }

    #endregion
}
