/*
 * Reads a whole JSON text once and indexes it, so that later calls can walk it lazily without
 * building a parse tree. Init records, in brace_jumps, the index of the matching closer for every
 * opening quote, '[' or '{', and -1 at every other position. A JsonObject is only a start/end pair
 * over that shared text. Its NextProperty and NextArrayItem move a cursor through the children by
 * jumping across those recorded pairs. Values stay as raw text until Value or a property name
 * unescapes them. Indexing errors are stored in Error rather than thrown, and GetPosition turns a
 * character index into a line and column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Globalization;
namespace Draverio.Common.Files.Json
{
    /// <summary>
    /// A text reader for reading json.
    /// </summary>
    public class JsonTextReader : IDisposable
    {
        /// <summary>
        /// Source of the text. Init reads it to the end once.
        /// </summary>
        TextReader reader;
        string text;
        /// <summary>
        /// Has the same length as text. At an opening '"', '[' or '{' it holds the index of the
        /// matching closer, and everywhere else it holds -1. For {"a":1}, index 0 holds 6, index 1
        /// holds 3, and all other entries are -1.
        /// </summary>
        int[] brace_jumps;
        JsonError error;
        public JsonTextReader(TextReader reader)
        {
            this.reader = reader;
            Init();
        }
        public void Dispose()
        {
            // Once text is null, no JsonObject or JsonError created from this reader can be read,
            // so take their values out before disposing.
            this.reader = null;
            this.text = null;
            this.brace_jumps = null;
        }
        /// <summary>
        /// Null when indexing succeeded; otherwise it holds the problem found and its character
        /// position.
        /// </summary>
        public JsonError Error { get { return error; } }
        void Init()
        {
            // Runs at most once, because a table that is already built is kept.
            if (this.brace_jumps != null) return;
            if (this.reader == null) return;
            List<int> braces = new List<int>();
            // strings_begin is set inside a string literal, where brackets are plain text.
            // string_has_quote means the previous character was an unescaped backslash, so the
            // current character is escaped.
            bool strings_begin = false;
            bool string_has_quote = false;
            // Index of the character being checked. It is kept outside the loop so the catch knows
            // where indexing stopped.
            int epos = 0;
            try
            {
                this.text = this.reader.ReadToEnd();
                this.brace_jumps = new int[this.text.Length];
                for (int count = 0; count < this.text.Length; count++)
                {
                    epos = count;
                    this.brace_jumps[count] = -1;
                    if (strings_begin)
                    {
                        switch (this.text[count])
                        {
                            case '"':
                                // A quote closes the string only when it is not escaped. The
                                // string's opening quote is the top of the stack here, so its
                                // entry receives this closer's index.
                                if (!string_has_quote)
                                {
                                    brace_jumps[braces.LastOrDefault()] = count;
                                    braces.RemoveAt(braces.Count - 1);
                                    strings_begin = false;
                                }
                                string_has_quote = false;
                                break;
                            case '\\':
                                // The flag toggles rather than being set, so a doubled backslash
                                // escapes itself. In the text "a\\" the first backslash sets the
                                // flag, the second clears it, and the quote then ends the string.
                                string_has_quote = !string_has_quote;
                                break;
                            default:
                                string_has_quote = false;
                                break;
                        }
                    }
                    else
                    {
                        switch (this.text[count])
                        {
                            // Outside strings, each opener is pushed by its index. Its table entry
                            // stays -1 until its closer is found.
                            case '"':
                                strings_begin = true;
                                braces.Add(count);
                                break;
                            case '[':
                            case '{':
                                braces.Add(count);
                                break;
                            case ']':
                            case '}':
                                // A closer with nothing open throws, and the catch turns that into
                                // Error.
                                if (braces.Count > 0)
                                {
                                    // The closer must match the most recent unclosed opener, so a
                                    // pair such as [} throws.
                                    int last_brace = braces.LastOrDefault();

                                    switch (this.text[count])
                                    {
                                        case ']':
                                            if (this.text[last_brace] != '[') throw new Exception(
                                                string.Format(Properties.Resources.Format_WrongBraceCouple_0left_1right, this.text[last_brace], this.text[count]));
                                            break;
                                        case '}':
                                            if (this.text[last_brace] != '{') throw new Exception(
                                                string.Format(Properties.Resources.Format_WrongBraceCouple_0left_1right, this.text[last_brace], this.text[count]));
                                            break;
                                    }
                                    // Only a fully matched pair gets a table entry.
                                    brace_jumps[last_brace] = count;
                                    braces.RemoveAt(braces.Count - 1);
                                }
                                else throw new Exception(
                                    string.Format(Properties.Resources.Format_MissLeftBrace_0char, this.text[count]));
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Anything still open at the end is reported at the innermost unclosed opener, not
                // at the end of the text.
                if (braces.Count > 0)
                {
                    int last_brace = braces.LastOrDefault();
                    epos = last_brace;
                    throw new Exception(string.Format(Properties.Resources.Format_MissRightBrace_0char, this.text[last_brace]));
                }
            }
            catch (Exception e)
            {
                // Every entry from epos onward is reset to -1, so only pairs that closed before
                // the error point stay usable. For a missing closer, epos is the unclosed opener,
                // so complete pairs inside it are dropped as well.
                this.error = new JsonError(this, e.Message, epos);
                for(int count = epos; count < brace_jumps.Length; count++)
                {
                    this.brace_jumps[count] = -1;
                }
            }
        }
        /// <summary>
        /// Returns the first index that still has a matched pair, which is normally the outermost
        /// string, array or object; whitespace and bare tokens in front of it are skipped. Returns
        /// null when nothing matched, for example with an empty text or when an error dropped every
        /// pair.
        /// </summary>
        public JsonObject GetRootObject()
        {
            for(int count = 0; count < brace_jumps.Length; count++)
            {
                if(brace_jumps[count] >= 0)
                {
                    return new JsonObject(this, count, brace_jumps[count]);
                }
            }
            return null;
        }
        public KeyValuePair<int, int> GetPosition(int index)
        {
            // Line and column are both 1-based, and a tab counts as one column.
            int line = 1, column = 1;
            for(int count = 0; count < index; count++)
            {
                if (count >= this.text.Length) break;
                switch (this.text[count])
                {
                    case '\n':
                        line++;
                        column = 1;
                        break;
                    case '\r':
                        line++;
                        column = 1;
                        if (count + 1 < this.text.Length && this.text[count + 1] == '\n') count++;
                        break;
                    default:
                        column++;
                        break;
                }
            }
            return new KeyValuePair<int, int>(line, column);
        }
        /// <summary>
        /// Uses the same counting as GetPosition, but handles many indices in one pass. indics must
        /// be ascending, because an index already passed is never matched and holds back every
        /// later one. Duplicates each get an entry. Indices at or past the end of the text, or on
        /// the \n of a \r\n pair, get none, so the result can be shorter than the input.
        /// </summary>
        public List<KeyValuePair<int, int>> GetPositionList(IList<int> indics)
        {
            int line = 1, column = 1;
            int indicsIndex = 0;
            List<KeyValuePair<int, int>> ret = new List<KeyValuePair<int, int>>();
            for (int count = 0; count < this.text.Length; count++)
            {
                if (count >= this.text.Length) break;
                if (indicsIndex < indics.Count)
                {
                    // The index is checked before its character is counted, so each result is the
                    // position of the character at that index.
                    while (count == indics[indicsIndex])
                    {
                        ret.Add(new KeyValuePair<int, int>(line, column));
                        indicsIndex++;
                        if (indicsIndex >= indics.Count) break;
                    }
                }
                else break;
                switch (this.text[count])
                {
                    case '\n':
                        line++;
                        column = 1;
                        break;
                    case '\r':
                        line++;
                        column = 1;
                        if (count + 1 < this.text.Length && this.text[count + 1] == '\n') count++;
                        break;
                    default:
                        column++;
                        break;
                }
            }
            return ret;
        }
        /// <summary>
        /// A view onto one value of the reader's text. brace_start and brace_end are inclusive
        /// indices into it.
        /// </summary>
        public class JsonObject
        {
            JsonTextReader reader;
            int brace_start, brace_end;
            /// <summary>
            /// Cursor for NextProperty and NextArrayItem. It moves only forward until Reset is
            /// called.
            /// </summary>
            int probe;
            /// <summary>
            /// Set for bare tokens such as numbers and literals, and for array items cut out
            /// between commas. These spans have no surrounding quotes to strip.
            /// </summary>
            bool is_const;
            public JsonObject(JsonTextReader _reader, int _brace_start, int _brace_end)
            {
                this.reader = _reader;
                this.brace_start = _brace_start;
                this.brace_end = _brace_end;
                this.probe = this.brace_start + 1;
            }
            public int TextIndex { get { return this.brace_start; } }
            /// <summary>
            /// The span is inclusive: brace_start 2 and brace_end 8 give 7.
            /// </summary>
            public int TextCount { get { return this.brace_end - this.brace_start + 1; } }
            public string Text { get {
                    // Strips one pair of surrounding quotes but, unlike Value, does not unescape.
                    string t = this.reader.text.SafeSubE(this.brace_start, this.brace_end);
                    if (t.Length >= 2 && t.StartsWith("\"") && t.EndsWith("\"")) t = t.SafeSubE(1, t.Length - 2);
                    return t;
                } }
            /// <summary>
            /// For a bare token this is the token's first character, not a bracket. An index
            /// outside the text gives '\0'.
            /// </summary>
            public char StartBraceChar { get { if (this.brace_start < 0 || this.brace_start >= this.reader.text.Length) return '\0'; return this.reader.text[this.brace_start]; } }
            public char EndBraceChar { get { if (this.brace_end < 0 || this.brace_end >= this.reader.text.Length) return '\0'; return this.reader.text[this.brace_end]; } }
            public void Reset()
            {
                this.probe = this.brace_start + 1;
            }
            private string Convert(string text)
            {
                StringBuilder sb = new StringBuilder();
                bool re = false;
                for (int i = 0; i < text.Length; i++)
                {
                    char c = text[i];
                    if (re)
                    {
                        switch (c)
                        {
                            case 'r':
                                sb.Append('\r');
                                break;
                            case 'n':
                                sb.Append('\n');
                                break;
                            case 't':
                                sb.Append('\t');
                                break;
                            case 'b':
                                sb.Append('\b');
                                break;
                            case 'f':
                                sb.Append('\f');
                                break;
                            case 'u':
                                {
                                    int code;
                                    if (i + 4 < text.Length && int.TryParse(text.Substring(i + 1, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                                    {
                                        sb.Append((char)code);
                                        i += 4;
                                    }
                                    else sb.Append(c);
                                }
                                break;
                            default:
                                sb.Append(c);
                                break;
                        }
                        re = false;
                    }
                    else
                    {
                        if (c == '\\') re = true;
                        else sb.Append(c);
                    }
                }
                return sb.ToString();
            }
            /// <summary>
            /// Get the real value of the object.
            /// </summary>
            public string Value()
            {
                // Arrays and objects have no scalar value, so they give an empty string.
                if(!is_const && this.reader.text[this.brace_start] != '"') return string.Empty;
                string ret;
                if (is_const)
                {
                    ret = reader.text.SafeSubE(this.brace_start, this.brace_end);
                }
                else
                {
                    // A string node's span includes its quotes, so one character is cut from each
                    // end before unescaping.
                    ret = reader.text.SafeSubE(this.brace_start + 1, this.brace_end - 1);
                }
                ret = Convert(ret);
                return ret;
            }

            /// <summary>
            /// Get next property.
            /// </summary>
            public bool NextProperty(out string name, out JsonObject value)
            {
                name = string.Empty;
                value = null;
                // Only objects have properties, so any other node returns false at once.
                if (reader.text[this.brace_start] != '{') return false;
                // Positions whose table entry is -1, such as whitespace and commas, are stepped
                // over. For {"a": 1, "b": [2]}, the first call yields a with the bare value 1 and
                // leaves probe at the comma. The second call skips to "b" and yields the array.
                while (this.probe < brace_end)
                {
                    if (reader.brace_jumps[this.probe] >= 0)
                    {
                        // A member must start with a quoted name. Anything else ends the walk with
                        // false, so later members are never reached.
                        if (reader.text[this.probe] != '"') return false;
                        int tampralily = this.probe;
                        tampralily = reader.brace_jumps[tampralily];
                        name = reader.text.SafeSubE(this.probe + 1, tampralily - 1);
                        name = Convert(name);

                        tampralily++;
                        // Only whitespace may stand between the name and the ':'; any other
                        // character returns false.
                        for (; tampralily < brace_end; tampralily++)
                        {
                            char c = reader.text[tampralily];
                            if (!char.IsWhiteSpace(c))
                            {
                                if (c == ':') break;
                                else return false;
                            }
                        }
                        tampralily++;
                        for (; tampralily < brace_end; tampralily++)
                        {
                            if (!char.IsWhiteSpace(reader.text[tampralily]))
                            {
                                // A string, array or object value is taken whole from its matched
                                // pair, and the cursor moves past its closer.
                                if (reader.brace_jumps[tampralily] >= 0)
                                {
                                    value = new JsonObject(reader, tampralily, reader.brace_jumps[tampralily]);
                                    tampralily = reader.brace_jumps[tampralily];
                                    this.probe = tampralily + 1;
                                    return true;
                                }
                                else
                                {
                                    // A bare token runs over letters, digits, signs and '.'. It
                                    // stops at any other character.
                                    int commin = tampralily;
                                    for (; commin < brace_end; commin++)
                                    {
                                        char c = reader.text[commin];
                                        if (!(char.IsLetterOrDigit(c) || c == '.' || c == '-' || c == '+')) break;
                                    }
                                    // commin is one past the token, so the span ends at commin - 1
                                    // and the next call resumes at commin. If the first character
                                    // is outside the token set, the span is empty.
                                    value = new JsonObject(reader, tampralily, commin - 1);
                                    value.is_const = true;
                                    this.probe = commin;
                                    return true;
                                }
                            }
                        }
                    }
                    this.probe++;
                }
                return false;
            }
            /// <summary>
            /// Get the next item if it is an array.
            /// </summary>
            /// <returns>If success, allways return true.</returns>
            public bool NextArrayItem(out JsonObject value)
            {
                // For [1, "x", 2], successive calls yield the span 1 when its comma is reached,
                // then the string "x" from its matched pair, then 2 as the trailing item. A fourth
                // call finds the cursor at the ']' and returns false.
                value = null;
                // Only arrays have items.
                if (reader.text[brace_start] != '[') return false;
                // Marks where this item's text began, for items that are cut out rather than
                // matched.
                int lastpos = this.probe;
                while (this.probe < this.brace_end)
                {
                    // A comma reached before any matched value ends a bare item. The text since
                    // lastpos is trimmed of whitespace at both ends and returned as a const span,
                    // and the cursor moves past the comma.
                    if (reader.text[this.probe] == ',')
                    {
                        int tampralily = lastpos;
                        int commin = this.probe - 1;
                        for (; tampralily < commin; tampralily++)
                        {
                            if (!char.IsWhiteSpace(reader.text[tampralily])) break;
                        }
                        for (; tampralily < commin; commin--)
                        {
                            if (!char.IsWhiteSpace(reader.text[commin])) break;
                        }
                        value = new JsonObject(reader, tampralily, commin);
                        value.is_const = true;
                        this.probe++;
                        return true;
                    }
                    // A string, array or object item is taken from its matched pair. Everything up
                    // to the next comma is then skipped, so the next call starts after that comma.
                    if (reader.brace_jumps[this.probe] >= 0)
                    {
                        value = new JsonObject(reader, this.probe, reader.brace_jumps[this.probe]);
                        this.probe = reader.brace_jumps[this.probe];
                        this.probe++;
                        while (this.probe < this.brace_end && reader.text[this.probe] != ',')
                        {
                            this.probe++;
                        }
                        this.probe++;
                        return true;
                    }
                    this.probe++;
                }
                // The last item has no comma after it, so it is cut out between lastpos and the
                // ']'. When that text is empty or only whitespace, as in [] or [ ], the trims
                // cross and no item is returned.
                if (lastpos < this.brace_end)
                {
                    int tampralily = lastpos;
                    int commin = this.brace_end - 1;
                    for (; tampralily <= commin; tampralily++)
                    {
                        if (!char.IsWhiteSpace(reader.text[tampralily])) break;
                    }
                    for (; tampralily <= commin; commin--)
                    {
                        if (!char.IsWhiteSpace(reader.text[commin])) break;
                    }
                    if (tampralily <= commin)
                    {
                        value = new JsonObject(reader, tampralily, commin);
                        value.is_const = true;
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Holds a message and a character index. The line and column are worked out only in
        /// ToString, which needs the owning reader to be undisposed because GetPosition reads its
        /// text.
        /// </summary>
        public class JsonError
        {
            JsonTextReader reader;
            string message;
            int position;
            public JsonError(JsonTextReader _reader, string _message, int _position)
            {
                this.reader = _reader;
                this.message = _message;
                this.position = _position;
            }
            public override string ToString()
            {
                var pos = reader.GetPosition(this.position);
                return string.Format(Properties.Resources.Format_JsonError_0msg_1row_2col, this.message, pos.Key, pos.Value);
            }
        }
    }
}
