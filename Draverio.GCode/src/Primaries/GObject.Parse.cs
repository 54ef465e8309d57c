/*
 * Turns a range of characters into a flat list of statements, each stamped with its line, column,
 * offset and length. ParseList hands the range to a GParser, whose ParseAll steps over blanks and
 * line feeds and lets ParseStatement choose a reader by a statement's first character. The readers
 * share pos, line and linestart: each consumes what it reads, and Place stamps the span from a
 * start offset to the current pos, so it has to be called after the reading. Faults are recorded
 * as GSyntaxError objects and parsing carries on, often after skipping to the end of the line.
 */
using Draverio.Common.MotionControls.GCode;
using System;
using System.Collections.Generic;

namespace Draverio.GCode.Primaries
{
    public partial class GObject
    {
        /// <summary>
        /// Parses the lines in text[start, start + count) into their statements, in text order:
        /// GStartAndEnd for %, GComment for (...) and ;..., GAssign for #var = value, GO for an
        /// o-word (sub, while, do, repeat, if, call ...) and GActionGroup for the words of a line.
        /// A fault becomes a GSyntaxError in place. The first line is numbered headLine. Blocks are
        /// not paired here; GBlock.Archive does that.
        /// </summary>
        public static IList<IGObject> ParseList(IList<char> text, int start, int count, int headLine)
        {
            return new GParser(text, start, count, headLine).ParseAll();
        }

        private class GParser
        {
            /// <summary>
            /// Keywords after an o-word name are looked up in lower case, so they match in any
            /// case.
            /// </summary>
            private static readonly Dictionary<string, Enum_GO> Keywords = new Dictionary<string, Enum_GO>
            {
                { "sub", Enum_GO.sub }, { "endsub", Enum_GO.endsub }, { "while", Enum_GO._while },
                { "endwhile", Enum_GO.endwhile }, { "do", Enum_GO._do }, { "repeat", Enum_GO.repeat },
                { "endrepeat", Enum_GO.endrepeat }, { "if", Enum_GO._if }, { "elseif", Enum_GO.elseif },
                { "else", Enum_GO._else }, { "endif", Enum_GO.endif }, { "break", Enum_GO._break },
                { "continue", Enum_GO._continue }, { "return", Enum_GO._return }, { "call", Enum_GO.call },
            };
            /// <summary>
            /// Operators written as words, matched the same way between operands.
            /// </summary>
            private static readonly Dictionary<string, Enum_GOperator> Words = new Dictionary<string, Enum_GOperator>
            {
                { "mod", Enum_GOperator.MOD }, { "and", Enum_GOperator.AND }, { "or", Enum_GOperator.OR },
                { "xor", Enum_GOperator.XOR }, { "eq", Enum_GOperator.EQ }, { "ne", Enum_GOperator.NE },
                { "gt", Enum_GOperator.GT }, { "ge", Enum_GOperator.GE }, { "lt", Enum_GOperator.LT },
                { "le", Enum_GOperator.LE },
            };

            private readonly IList<char> text;
            /// <summary>
            /// The exclusive end of the range, never beyond the text.
            /// </summary>
            private readonly int end;
            /// <summary>
            /// pos is the read position, line the current line number, and linestart the offset
            /// where that line begins, which columns are counted from.
            /// </summary>
            private int pos, line, linestart;
            private readonly List<IGObject> result = new List<IGObject>();

            public GParser(IList<char> _text, int start, int count, int headLine)
            {
                this.text = _text;
                this.pos = start;
                // A count that runs past the text is cut off at the text's end.
                this.end = Math.Min(start + count, _text.Count);
                this.line = headLine;
                // The start is walked back to the beginning of its line, so columns stay right
                // when the range begins in the middle of a line.
                this.linestart = start;
                while (this.linestart > 0 && _text[this.linestart - 1] != '\n') this.linestart -= 1;
            }

            /// <summary>
            /// Returns '\0' past the range end, so lookahead needs no bounds checks.
            /// </summary>
            private char Peek(int k = 0)
            {
                return this.pos + k < this.end ? this.text[this.pos + k] : '\0';
            }

            /// <summary>
            /// A carriage return also counts as a line end, so a word stops before the \r of CRLF
            /// text.
            /// </summary>
            private bool AtLineEnd
            {
                get { return this.pos >= this.end || this.text[this.pos] == '\n' || this.text[this.pos] == '\r'; }
            }

            private void SkipBlanks()
            {
                while (this.pos < this.end && (this.text[this.pos] == ' ' || this.text[this.pos] == '\t')) this.pos += 1;
            }

            private void SkipToLineEnd()
            {
                while (!this.AtLineEnd) this.pos += 1;
            }

            /// <summary>
            /// Copies text[from, to); a reversed range gives an empty string.
            /// </summary>
            private string Slice(int from, int to)
            {
                char[] cs = new char[Math.Max(0, to - from)];
                for (int i = 0; i < cs.Length; i++) cs[i] = this.text[from + i];
                return new string(cs);
            }

            /// <summary>
            /// Stamps a one-line span from from to the current pos; for example, from 12 with
            /// linestart 10 and pos 15 gives column 2 and length 3.
            /// </summary>
            private T Place<T>(T o, int from) where T : GObject
            {
                o.Line = this.line;
                o.LineHeight = 1;
                o.Column = from - this.linestart;
                o.TextOffset = from;
                o.TextLength = this.pos - from;
                return o;
            }

            /// <summary>
            /// An error that covers no text is given the character at from, so it can be pointed at.
            /// </summary>
            private GSyntaxError Error(Enum_GSyntaxError e, int from)
            {
                GSyntaxError err = this.Place(new GSyntaxError { E = e }, from);
                if (err.TextLength == 0)
                {
                    // At the very end of the text there is no character at from, so the error
                    // steps back onto the last one.
                    if (from >= this.text.Count && from > 0) { err.TextOffset -= 1; err.Column -= 1; }
                    err.TextLength = 1;
                }
                return err;
            }

            /// <summary>
            /// Picks the kind by what stands where something was expected: the end of the text, a
            /// line feed, or anything else.
            /// </summary>
            private Enum_GSyntaxError Expected(Enum_GSyntaxError linefeed, Enum_GSyntaxError end, Enum_GSyntaxError others)
            {
                // Compares against the whole text, not the range end, so a range that stops short
                // of the text reports a line end or other text rather than the end.
                if (this.pos >= this.text.Count) return end;
                return this.AtLineEnd ? linefeed : others;
            }

            public IList<IGObject> ParseAll()
            {
                // Line feeds advance the line number and the line start, other blanks are skipped,
                // and anything else starts a statement; every reader consumes at least one
                // character, so the loop always moves on.
                while (this.pos < this.end)
                {
                    char c = this.text[this.pos];
                    if (c == '\n')
                    {
                        this.pos += 1;
                        this.line += 1;
                        this.linestart = this.pos;
                        continue;
                    }
                    if (c == ' ' || c == '\t' || c == '\r')
                    {
                        this.pos += 1;
                        continue;
                    }
                    this.ParseStatement();
                }
                return this.result;
            }

            private void ParseStatement()
            {
                int from = this.pos;
                // Lower-cased so that upper- and lower-case letters choose the same reader.
                char c = char.ToLower(this.text[this.pos]);
                if (c == '(' || c == ';') { this.result.Add(this.ParseComment()); return; }
                if (c == '%')
                {
                    this.pos += 1;
                    this.result.Add(this.Place(new GStartAndEnd(), from));
                    return;
                }
                if (c == '#') { this.ParseAssign(); return; }
                // An o is an o-word only before a digit or <; otherwise it is not a word letter,
                // and it falls through to the error below.
                if (c == 'o' && (char.IsDigit(this.Peek(1)) || this.Peek(1) == '<')) { this.ParseO(); return; }
                if (Letter(c).HasValue) { this.ParseGroup(); return; }
                // An unknown character becomes a one-character error, and parsing resumes right
                // after it.
                this.pos += 1;
                this.result.Add(this.Error(Enum_GSyntaxError.UnnecessaryCharacter, from));
            }

            /// <summary>
            /// Maps @ and ^ to the polar words and the letters a to z, other than o, to the action
            /// of that letter's name; anything else gives null.
            /// </summary>
            private static Enum_GAction? Letter(char c)
            {
                if (c == '@') return Enum_GAction.polar_len;
                if (c == '^') return Enum_GAction.polar_angle;
                if (c < 'a' || c > 'z' || c == 'o') return null;
                return (Enum_GAction)Enum.Parse(typeof(Enum_GAction), c.ToString());
            }

            private GObject ParseComment()
            {
                int from = this.pos;
                // A ; comment runs to the line end, and its text leaves out the ;.
                if (this.text[this.pos] == ';')
                {
                    this.SkipToLineEnd();
                    return this.Place(new GComment { Text = this.Slice(from + 1, this.pos) }, from);
                }
                this.pos += 1;
                while (!this.AtLineEnd && this.text[this.pos] != ')') this.pos += 1;
                // A ( left open at the line end makes the whole rest of the line one error instead
                // of a comment.
                if (this.AtLineEnd)
                {
                    return this.Error(this.Expected(Enum_GSyntaxError.CharacterUnmatchedButLineFeed, Enum_GSyntaxError.CharacterUnmatchedButEnd, Enum_GSyntaxError.CharacterUnmatchedButOthers), from);
                }
                this.pos += 1;
                // The text leaves out both parentheses: (abc) at offset 0 gives Text abc and
                // length 5.
                return this.Place(new GComment { Text = this.Slice(from + 1, this.pos - 1) }, from);
            }

            /// <summary>
            /// #name = value. Without the = sign the rest of the line is one error.
            /// </summary>
            private void ParseAssign()
            {
                int from = this.pos;
                GObject variable = this.ParseVariable();
                this.SkipBlanks();
                // The kind is taken before skipping, so it names what stands where the = was
                // expected; the error then covers the line from the # onward.
                if (this.Peek() != '=')
                {
                    Enum_GSyntaxError e = this.Expected(Enum_GSyntaxError.CharacterExpectedButLineFeed, Enum_GSyntaxError.CharacterExpectedButEnd, Enum_GSyntaxError.CharacterExpectedButOthers);
                    this.SkipToLineEnd();
                    this.result.Add(this.Error(e, from));
                    return;
                }
                this.pos += 1;
                GObject value = this.ParseExpression();
                this.result.Add(this.Place(new GAssign { Variable = variable, Value = value }, from));
            }

            /// <summary>
            /// #123 or #&lt;name&gt;, read as a variable of that name.
            /// </summary>
            private GObject ParseVariable()
            {
                int from = this.pos;
                this.pos += 1;
                // #12 gives the symbol 12.
                if (char.IsDigit(this.Peek()))
                {
                    while (char.IsDigit(this.Peek())) this.pos += 1;
                    return this.Place(new GSymbol { E = Enum_GSymbol.GVariable, Symbol = this.Slice(from + 1, this.pos) }, from);
                }
                // #< name > gives the trimmed name; a line end before the > makes an unmatched
                // error from the #.
                if (this.Peek() == '<')
                {
                    string name = this.ReadAngleName();
                    if (name == null)
                    {
                        return this.Error(this.Expected(Enum_GSyntaxError.CharacterUnmatchedButLineFeed, Enum_GSyntaxError.CharacterUnmatchedButEnd, Enum_GSyntaxError.CharacterUnmatchedButOthers), from);
                    }
                    return this.Place(new GSymbol { E = Enum_GSymbol.GVariable, Symbol = name }, from);
                }
                // A # followed by anything else is an error covering just the #.
                return this.Error(this.Expected(Enum_GSyntaxError.CharacterExpectedButLineFeed, Enum_GSyntaxError.CharacterExpectedButEnd, Enum_GSyntaxError.CharacterExpectedButOthers), from);
            }

            /// <summary>
            /// Reads &lt;name&gt; at pos; null when the line ends before the &gt;.
            /// </summary>
            private string ReadAngleName()
            {
                // Steps over the < and reads up to the >, leaving pos after the >.
                this.pos += 1;
                int s = this.pos;
                while (!this.AtLineEnd && this.text[this.pos] != '>') this.pos += 1;
                if (this.AtLineEnd) return null;
                this.pos += 1;
                return this.Slice(s, this.pos - 1).Trim();
            }

            /// <summary>
            /// Operands joined by operators; a single operand is returned as it is.
            /// </summary>
            private GObject ParseExpression()
            {
                // Operands and operators are gathered into two flat lists and handed to
                // GExpr.Build, so the grouping of mixed operators is left to it.
                List<GObject> items = new List<GObject> { this.ParsePrimary() };
                List<Enum_GOperator> opers = new List<Enum_GOperator>();
                while (true)
                {
                    int save = this.pos;
                    this.SkipBlanks();
                    Enum_GOperator? op = this.ReadOperator();
                    if (!op.HasValue)
                    {
                        // Without an operator, the blanks skipped for the look are given back, so
                        // the expression ends at its last operand.
                        this.pos = save;
                        break;
                    }
                    opers.Add(op.Value);
                    items.Add(this.ParsePrimary());
                }
                if (items.Count == 1) return items[0];
                GExpr expr = new GExpr();
                expr.Line = this.line;
                expr.LineHeight = 1;
                expr.Column = items[0].TextOffset - this.linestart;
                expr.TextOffset = items[0].TextOffset;
                // The span runs from the first operand to the end of the last: 1 + #2 at offset 0
                // gives length 4 + 2 - 0 = 6.
                expr.TextLength = items[items.Count - 1].TextOffset + items[items.Count - 1].TextLength - expr.TextOffset;
                expr.Build(items, opers, 0, items.Count);
                return expr;
            }

            private Enum_GOperator? ReadOperator()
            {
                switch (this.Peek())
                {
                    case '+': this.pos += 1; return Enum_GOperator.PLUS;
                    case '-': this.pos += 1; return Enum_GOperator.MINUS;
                    case '/': this.pos += 1; return Enum_GOperator.SLASH;
                    case '*':
                        this.pos += 1;
                        // ** is POW and a lone * is STAR.
                        if (this.Peek() != '*') return Enum_GOperator.STAR;
                        this.pos += 1;
                        return Enum_GOperator.POW;
                }
                // A run of letters counts only if it is an operator word; otherwise pos goes back,
                // so in X1 Y2 the expression stops after 1 and Y2 is left for the next word.
                int s = this.pos;
                while (char.IsLetter(this.Peek())) this.pos += 1;
                Enum_GOperator op;
                if (Words.TryGetValue(this.Slice(s, this.pos).ToLower(), out op)) return op;
                this.pos = s;
                return null;
            }

            /// <summary>
            /// A number, a variable, [expression], a function call, or a signed one of these.
            /// Where none stands, an error that consumes nothing.
            /// </summary>
            private GObject ParsePrimary()
            {
                this.SkipBlanks();
                int from = this.pos;
                char c = this.Peek();
                // At a line end nothing is consumed; Error widens the zero-length error to one
                // character.
                if (this.AtLineEnd)
                {
                    return this.Error(this.Expected(Enum_GSyntaxError.ExpressionExpectedButLineFeed, Enum_GSyntaxError.ExpressionExpectedButEnd, Enum_GSyntaxError.ExpressionExpectedButOthers), from);
                }
                // A sign counts as part of a number only before a digit or a point, so -5 is one
                // constant while -#1 becomes a negation.
                if (char.IsDigit(c) || c == '.' || (c == '-' || c == '+') && (char.IsDigit(this.Peek(1)) || this.Peek(1) == '.'))
                {
                    return this.ParseNumber();
                }
                if (c == '-')
                {
                    this.pos += 1;
                    GObject value = this.ParsePrimary();
                    return this.Place(new GNegative { Value = value }, from);
                }
                if (c == '+')
                {
                    this.pos += 1;
                    // A unary plus leaves no object of its own.
                    return this.ParsePrimary();
                }
                if (c == '#') return this.ParseVariable();
                if (c == '[')
                {
                    this.pos += 1;
                    GObject inner = this.ParseExpression();
                    this.SkipBlanks();
                    if (this.Peek() == ']')
                    {
                        this.pos += 1;
                        // The brackets are not kept: the inner expression is returned with its own
                        // span.
                        return inner;
                    }
                    if (this.AtLineEnd)
                    {
                        return this.Error(this.Expected(Enum_GSyntaxError.CharacterUnmatchedButLineFeed, Enum_GSyntaxError.CharacterUnmatchedButEnd, Enum_GSyntaxError.CharacterUnmatchedButOthers), from);
                    }
                    while (!this.AtLineEnd && this.text[this.pos] != ']') this.pos += 1;
                    // Other text before the ] makes the whole bracket one error, running through
                    // the ] when it stands on the line and otherwise to the line end.
                    if (!this.AtLineEnd) this.pos += 1;
                    return this.Error(Enum_GSyntaxError.CharacterExpectedButOthers, from);
                }
                if (char.IsLetter(c))
                {
                    while (char.IsLetter(this.Peek())) this.pos += 1;
                    string name = this.Slice(from, this.pos).ToLower();
                    // Only a name of two or more letters directly before [ is a function, so a
                    // single letter such as the Y in X Y1 is left for the word reader and reported
                    // as a missing expression.
                    if (name.Length >= 2 && this.Peek() == '[') return this.ParseFunc(name, from);
                    this.pos = from;
                }
                return this.Error(Enum_GSyntaxError.ExpressionExpectedButOthers, from);
            }

            /// <summary>
            /// Reads an optional sign and a run of digits and points: 15 and -15 give integer
            /// constants, 1.5 a decimal one, a lone point one error, and 1.2.3 one error over the
            /// whole run.
            /// </summary>
            private GObject ParseNumber()
            {
                int from = this.pos;
                if (this.Peek() == '-' || this.Peek() == '+') this.pos += 1;
                int digits = 0, points = 0;
                while (char.IsDigit(this.Peek()) || this.Peek() == '.')
                {
                    if (this.Peek() == '.') points += 1; else digits += 1;
                    this.pos += 1;
                }
                if (digits == 0) return this.Error(Enum_GSyntaxError.UnnecessaryPeriod, from);
                if (points > 1) return this.Error(Enum_GSyntaxError.UnnecessaryDecimalPoint, from);
                string t = this.Slice(from, this.pos);
                if (points == 1) return this.Place(new GConst { Text = t }, from);
                return this.Place(new GIntConst { Text = t }, from);
            }

            /// <summary>
            /// name[arg SplitChar arg ...] for a name registered in GFuncType.Dictionary.
            /// </summary>
            private GObject ParseFunc(string name, int from)
            {
                GFuncType ft;
                if (!GFuncType.Dictionary.TryGetValue(name, out ft))
                {
                    // An unknown name still has its bracket read, so the error covers the name and
                    // the bracket together.
                    this.ParsePrimary();
                    return this.Error(Enum_GSyntaxError.UnnecessaryNames, from);
                }
                GFunc func = new GFunc { FuncType = ft };
                this.pos += 1;
                func.Items.Add(this.ParseExpression());
                while (true)
                {
                    this.SkipBlanks();
                    // Arguments are split by the function type's own SplitChar.
                    if (this.Peek() != ft.SplitChar || this.AtLineEnd) break;
                    this.pos += 1;
                    func.Items.Add(this.ParseExpression());
                }
                // Without a closing ] the rest of the line goes into one error that starts at the
                // name.
                if (this.Peek() != ']')
                {
                    this.SkipToLineEnd();
                    return this.Error(Enum_GSyntaxError.CharacterUnmatchedButLineFeed, from);
                }
                this.pos += 1;
                return this.Place(func, from);
            }

            /// <summary>
            /// The words of one line. Comments between words are skipped; those after the last
            /// word follow the group as items of their own.
            /// </summary>
            private void ParseGroup()
            {
                GActionGroup group = new GActionGroup();
                int from = this.pos, last = this.pos;
                List<IGObject> trailing = new List<IGObject>();
                // Comments met between words are held in trailing until the next word clears them,
                // so only the comments after the last word are kept.
                while (true)
                {
                    this.SkipBlanks();
                    if (this.AtLineEnd) break;
                    char c = char.ToLower(this.text[this.pos]);
                    if (c == '(' || c == ';')
                    {
                        trailing.Add(this.ParseComment());
                        continue;
                    }
                    Enum_GAction? letter = Letter(c);
                    // A character that is neither a word letter nor a comment ends the group, and
                    // ParseAll reads it as a new statement on the same line.
                    if (!letter.HasValue) break;
                    int wfrom = this.pos;
                    this.pos += 1;
                    GObject v = this.ParsePrimary();
                    group.Items.Add(this.Place(new GAction { E = letter.Value, V = v }, wfrom));
                    // last marks the end of the last word, so the group's span leaves out trailing
                    // blanks and comments.
                    last = this.pos;
                    trailing.Clear();
                }
                int save = this.pos;
                // pos is set back only for Place and is then restored, so the comments after the
                // group are not read again.
                this.pos = last;
                this.result.Add(this.Place(group, from));
                this.pos = save;
                // For example, G1 X2 (a) Y3 (b) gives a group of three words followed by the
                // comment (b); (a) is dropped.
                this.result.AddRange(trailing);
            }

            /// <summary>
            /// o123 or o&lt;name&gt;, a keyword, then [condition] for while, repeat, if and
            /// elseif, or the [argument]s of call.
            /// </summary>
            private void ParseO()
            {
                int from = this.pos;
                this.pos += 1;
                GObject name;
                // o<name> gives a symbol spanning from the o; a line end before the > makes the
                // line one unmatched error.
                if (this.Peek() == '<')
                {
                    string n = this.ReadAngleName();
                    if (n == null)
                    {
                        this.result.Add(this.Error(this.Expected(Enum_GSyntaxError.CharacterUnmatchedButLineFeed, Enum_GSyntaxError.CharacterUnmatchedButEnd, Enum_GSyntaxError.CharacterUnmatchedButOthers), from));
                        return;
                    }
                    name = this.Place(new GSymbol { E = Enum_GSymbol.UserDefinitionFunction, Symbol = n }, from);
                }
                else
                {
                    int s = this.pos;
                    while (char.IsDigit(this.Peek())) this.pos += 1;
                    // A numbered name spans only its digits, not the o.
                    name = this.Place(new GIntConst { Text = this.Slice(s, this.pos) }, s);
                }
                this.SkipBlanks();
                int kfrom = this.pos;
                while (char.IsLetter(this.Peek())) this.pos += 1;
                Enum_GO e;
                // On a failed lookup the kind tells apart an unknown word, nothing before the line
                // end, and another character; the error runs from the o to the line end.
                if (!Keywords.TryGetValue(this.Slice(kfrom, this.pos).ToLower(), out e))
                {
                    Enum_GSyntaxError kind = this.pos > kfrom ? Enum_GSyntaxError.UnnecessaryNames
                        : this.AtLineEnd ? Enum_GSyntaxError.FunctionExpectedButLineFeed : Enum_GSyntaxError.UnnecessaryCharacter;
                    this.SkipToLineEnd();
                    this.result.Add(this.Error(kind, from));
                    return;
                }
                GO go = new GO { E = e, Name = name };
                if (go.HasExpressionOperand())
                {
                    this.SkipBlanks();
                    // The condition has to start with [; otherwise a one-character error at pos
                    // becomes the operand.
                    go.Operand = this.Peek() == '[' ? this.ParsePrimary()
                        : this.Error(this.Expected(Enum_GSyntaxError.ExpressionExpectedButLineFeed, Enum_GSyntaxError.ExpressionExpectedButEnd, Enum_GSyntaxError.ExpressionExpectedButOthers), this.pos);
                }
                else if (go.HasArgumentOperands())
                {
                    GArguments args = new GArguments();
                    int afrom = -1;
                    // Each bracket in a row is one argument; the list spans from the first [ to
                    // the end of the last argument, and with no bracket the operand stays unset.
                    while (true)
                    {
                        this.SkipBlanks();
                        if (this.Peek() != '[') break;
                        if (afrom < 0) afrom = this.pos;
                        args.Items.Add(this.ParsePrimary());
                    }
                    if (afrom >= 0) go.Operand = this.Place(args, afrom);
                }
                // The o-word is placed before the rest of the line is checked, so its span ends
                // after the operand.
                this.result.Add(this.Place(go, from));
                this.SkipBlanks();
                int rest = this.pos;
                // A further bracket is read and flagged as an extra expression; other text up to
                // the line end becomes one error; a comment is left for ParseAll to read.
                if (this.Peek() == '[')
                {
                    this.ParsePrimary();
                    this.result.Add(this.Error(Enum_GSyntaxError.UnnecessaryExpression, rest));
                }
                else if (!this.AtLineEnd && this.Peek() != '(' && this.Peek() != ';')
                {
                    this.SkipToLineEnd();
                    this.result.Add(this.Error(Enum_GSyntaxError.UnnecessaryText, rest));
                }
            }
        }
    }
}
