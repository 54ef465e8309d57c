/*
 * Turns a compact text notation into a tree of UDV value objects, and also defines the plain
 * generic value holder that those trees end in. Parse picks a form from the leading text: '!'
 * means negation, and a parenthesized prefix means a type conversion, BCD or STRING formatting.
 * Bracket groups mean comparisons or arithmetic, a '{tag ...}' form read by ParseFlower means a
 * PLC, G-code, privilege, script, plugin, animation or date source, and anything else is a literal
 * converted to T. Nested parts go back through Parse, often with another type argument, so
 * expressions nest. Most failures are written to App.Log and replaced by a UDVValue<T> holding
 * default(T). Each instance keeps one Value and raises PropertyChanged only when it actually
 * changes; UDVXamlObject just carries a string key.
 */
namespace Draverio.UDVs.Objects
{
    using Common.UDVs.Objects;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using App = Common.App;

    /// <summary>
	/// 値を引いたり足したり（ｒｙ
	/// </summary>
    public class UDVValue<T> : UDVValue, IUDVValue<T>
    {
        /// <summary>
		/// テキスト解析
		/// </summary>
		public static IUDVValue<T> Parse(string text)
        {

            // 否定の式
            // 式はUDVObjectだからリターンで返すよ
            if (text.StartsWith("!"))
            {
                // 開き
                int i = text.IndexOf('[');
                // 閉じ
                int j = text.LastIndexOf(']');
                // 中
                string inner = text.SafeSubE(i + 1, j - 1);

                // Negation: the text between the first '[' and the last ']' (taken with SafeSubE
                // from i + 1 to j - 1) is parsed recursively as the single operand. Characters
                // between '!' and that first '[' play no part.
                var ret = new UDVExpression<T>
                {
                    Operator = UDVOperator.Not,
                };

                ret.Operands.Add(Parse(inner));

                return ret;
            }

            // かっこ
            if (text.StartsWith("("))
            {
                // Finds the parenthesis that closes the one at index 0 by counting depth. j stops
                // on it, or ends at text.Length when it is never closed. For "(INT)5" the loop
                // stops at j = 4.
                int depth = 1;
                char c;
                int j;
                for (j = 1; j < text.Length; j++)
                {
                    c = text[j];
                    switch (c)
                    {
                        case '(':
                            depth++;
                            break;
                        case ')':
                            depth--;
                            break;
                    }
                    if (depth == 0)
                    {
                        break;
                    }
                }

                // With no closing parenthesis j equals text.Length, so all cast and STRING
                // handling is skipped. The text then reaches the literal branch at the end,
                // because no '[' or '{' test matches text that starts with '('.
                if (j >= 0 && j < text.Length)
                {
                    // ord is the parenthesized prefix including both parentheses, and it is
                    // compared after ToUpperInvariant. So "(int)5" matches the "(INT)" case just
                    // as "(INT)5" does.
                    var ord = text.SafeSubE(0, j);
                    try
                    {
                        // Each cast parses the remainder after the closing parenthesis as the
                        // named source type and wraps it in UDVConvert. For example,
                        // "(INT)[+][1][2]" builds an int addition whose result is converted to T.
                        // An unknown prefix breaks out of this switch and is tried as a STRING
                        // form next.
                        switch (ord.ToUpperInvariant())
                        {
                            // こんばーと
                            case "(BOOL)":
                            case "(BOOLEAN)":
                                return new UDVConvert<bool, T>()
                                {
                                    Source = UDVValue<bool>.Parse(text.SafeSub(j + 1)),
                                };

                            case "(USHORT)":
                            case "(UINT16)":
                                return new UDVConvert<ushort, T>()
                                {
                                    Source = UDVValue<ushort>.Parse(text.SafeSub(j + 1)),
                                };

                            case "(SHORT)":
                            case "(INT16)":
                                return new UDVConvert<short, T>()
                                {
                                    Source = UDVValue<short>.Parse(text.SafeSub(j + 1)),
                                };

                            case "(UINT)":
                            case "(UINT32)":
                                return new UDVConvert<uint, T>()
                                {
                                    Source = UDVValue<uint>.Parse(text.SafeSub(j + 1)),
                                };

                            case "(INT)":
                            case "(INT32)":
                                return new UDVConvert<int, T>()
                                {
                                    Source = UDVValue<int>.Parse(text.SafeSub(j + 1)),
                                };

                            case "(ULONG)":
                            case "(UINT64)":
                                return new UDVConvert<ulong, T>()
                                {
                                    Source = UDVValue<ulong>.Parse(text.SafeSub(j + 1)),
                                };

                            case "(LONG)":
                            case "(INT64)":
                                return new UDVConvert<long, T>()
                                {
                                    Source = UDVValue<long>.Parse(text.SafeSub(j + 1)),
                                };

                            case "(FLOAT)":
                            case "(SINGLE)":
                                return new UDVConvert<float, T>()
                                {
                                    Source = UDVValue<float>.Parse(text.SafeSub(j + 1)),
                                };

                            case "(DOUBLE)":
                                return new UDVConvert<double, T>()
                                {
                                    Source = UDVValue<double>.Parse(text.SafeSub(j + 1)),
                                };

                            // BCD
                            case "(BCD)":
                                // Unlike the casts, both BCD forms parse their remainder with the
                                // caller's own T, not with a separately named source type.
                                return new UDVBcdValue<T>()
                                {
                                    Source = Parse(text.SafeSub(j + 1)),
                                };

                            // BCD
                            case "(BCD_BACK)":
                                return new UDVBcdValueBack<T>()
                                {
                                    Source = Parse(text.SafeSub(j + 1)),
                                };

                            default:
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception while building a cast, including one thrown by the
                        // recursive Parse of the remainder, is logged here. It is replaced by a
                        // plain value holding default(T) instead of propagating to the caller.
                        App.Log.WriteLine(ex.Message);
                        App.Log.WriteLine(ex.StackTrace);
                        return new UDVValue<T>()
                        {
                            Value = default(T),
                        };
                    }

                    // UDVToString
                    if (ord.StartsWith("(STRING", StringComparison.CurrentCultureIgnoreCase))
                    {
                        var tos = new UDVToString<T>();
                        var attrs = new List<string>();
                        // Arguments start at index 8, just past "(STRING" and its separator, and
                        // each ',' or ')' closes one argument. Tracing "(STRING,INT,16,4)": the
                        // ',' at 11 yields "INT", the ',' at 14 yields "16", and the ')' at 16
                        // yields "4" and stops the loop. A bare "(STRING)" collects nothing, so
                        // the empty check below throws.
                        int head = 8;
                        for (int i = 8; i < ord.Length; i++)
                        {
                            c = ord[i];
                            if (c == ')' || c == ',')
                            {
                                attrs.Add(ord.SafeSubE(head, i - 1));
                                head = i + 1;
                            }

                            if (ord[i] == ')')
                                break;
                        }

                        try
                        {
                            // 大丈夫？
                            if (j + 1 >= text.Length)
                                throw new Exception(text + " : The source of UDVToString is emptyed!");

                            // 大丈夫？
                            if (attrs.Count() == 0)
                                throw new Exception(text + " : The arguments of UDVToString is emptyed!");

                            // The first argument names the source type, and the whole list goes on
                            // to PackUDVToString. The cast to IUDVValue<T> succeeds only when the
                            // returned object is an IUDVValue<T> for the caller's T; otherwise the
                            // InvalidCastException lands in the catch. An unknown type name leaves
                            // the text to be read as a literal at the end.
                            switch (attrs[0].ToUpperInvariant())
                            {
                                case "BOOL":
                                case "BOOLEAN":
                                    return (IUDVValue<T>)PackUDVToString<bool>(attrs, text.SafeSub(j + 1));

                                case "USHORT":
                                case "UINT16":
                                    return (IUDVValue<T>)PackUDVToString<ushort>(attrs, text.SafeSub(j + 1));

                                case "SHORT":
                                case "INT16":
                                    return (IUDVValue<T>)PackUDVToString<short>(attrs, text.SafeSub(j + 1));

                                case "UINT":
                                case "UINT32":
                                    return (IUDVValue<T>)PackUDVToString<uint>(attrs, text.SafeSub(j + 1));

                                case "INT":
                                case "INT32":
                                    return (IUDVValue<T>)PackUDVToString<int>(attrs, text.SafeSub(j + 1));

                                case "ULONG":
                                case "UINT64":
                                    return (IUDVValue<T>)PackUDVToString<ulong>(attrs, text.SafeSub(j + 1));

                                case "LONG":
                                case "INT64":
                                    return (IUDVValue<T>)PackUDVToString<long>(attrs, text.SafeSub(j + 1));

                                case "FLOAT":
                                case "SINGLE":
                                    return (IUDVValue<T>)PackUDVToString<float>(attrs, text.SafeSub(j + 1));

                                case "DOUBLE":
                                    return (IUDVValue<T>)PackUDVToString<double>(attrs, text.SafeSub(j + 1));

                                default:
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            App.Log.WriteLine(ex.Message);
                            App.Log.WriteLine(ex.StackTrace);
                            return new UDVValue<T>()
                            {
                                Value = default(T),
                            };
                        }
                    }
                }
            }

            if (text.StartsWith("["))
            {
                // Splits the text into top-level bracket groups; nested brackets stay inside their
                // group. Each '[' at depth 0 stores the trimmed text since the previous group in
                // left, and each matching ']' adds the group's trimmed content to strs. Because
                // left is overwritten at every top-level '[', it ends up as the text just before
                // the last group. "[1]+[2]+[3]" gives strs 1, 2, 3 and left "+".
                int head = 0;
                int depth = 0;
                string left = String.Empty;
                var strs = new List<string>();
                for (int i = 0; i < text.Length; i++)
                {
                    char c = text[i];
                    switch (c)
                    {
                        case '[':
                            if (depth++ == 0)
                            {
                                left = text.SafeSubE(head + 1, i - 1).Trim();
                                head = i;
                            }
                            break;

                        case ']':
                            if (--depth == 0)
                            {
                                strs.Add(text.SafeSubE(head + 1, i - 1).Trim());
                                head = i;
                            }
                            break;

                        default:
                            break;
                    }
                }

                // A first group that names a type selects a comparison over that type, which
                // receives left and the remaining groups. For example, "[INT][a]==[b]" passes left
                // "==" with groups a and b. Type names are compared after ToUpperInvariant, so
                // their case does not matter.
                switch (strs.FirstOrDefault().ToUpperInvariant())
                {
                    case "BOOL":
                    case "BOOLEAN":
                        return (IUDVValue<T>)UDVComparsion<bool>.ParseComparsion(left, strs.Skip(1).ToList());

                    case "BYTE":
                    case "UINT8":
                        return (IUDVValue<T>)UDVComparsion<byte>.ParseComparsion(left, strs.Skip(1).ToList());

                    case "SBYTE":
                    case "INT8":
                        return (IUDVValue<T>)UDVComparsion<sbyte>.ParseComparsion(left, strs.Skip(1).ToList());

                    case "USHORT":
                    case "UINT16":
                        return (IUDVValue<T>)UDVComparsion<ushort>.ParseComparsion(left, strs.Skip(1).ToList());

                    case "SHORT":
                    case "INT16":
                        return (IUDVValue<T>)UDVComparsion<short>.ParseComparsion(left, strs.Skip(1).ToList());

                    case "UINT":
                    case "UINT32":
                        return (IUDVValue<T>)UDVComparsion<uint>.ParseComparsion(left, strs.Skip(1).ToList());

                    case "INT":
                    case "INT32":
                        return (IUDVValue<T>)UDVComparsion<int>.ParseComparsion(left, strs.Skip(1).ToList());

                    case "ULONG":
                    case "UINT64":
                        return (IUDVValue<T>)UDVComparsion<ulong>.ParseComparsion(left, strs.Skip(1).ToList());

                    case "LONG":
                    case "INT64":
                        return (IUDVValue<T>)UDVComparsion<long>.ParseComparsion(left, strs.Skip(1).ToList());

                    case "SINGLE":
                    case "FLOAT":
                        return (IUDVValue<T>)UDVComparsion<float>.ParseComparsion(left, strs.Skip(1).ToList());

                    case "DOUBLE":
                        return (IUDVValue<T>)UDVComparsion<double>.ParseComparsion(left, strs.Skip(1).ToList());

                    default:
                        // Otherwise the groups form an arithmetic or bitwise expression. left
                        // picks the operator by exact symbol match, and every group, including the
                        // first, becomes an operand parsed as T. A left that matches none of the
                        // symbols leaves Operator unassigned here.
                        var exp = new UDVExpression<T>();
                        switch (left)
                        {
                            case "+":
                                exp.Operator = UDVOperator.Add;
                                break;

                            case "-":
                                exp.Operator = UDVOperator.Sub;
                                break;

                            case "*":
                                exp.Operator = UDVOperator.Mul;
                                break;

                            case "/":
                                exp.Operator = UDVOperator.Div;
                                break;

                            case "&":
                                exp.Operator = UDVOperator.And;
                                break;

                            case "|":
                                exp.Operator = UDVOperator.Or;
                                break;

                            case "^":
                                exp.Operator = UDVOperator.Xor;
                                break;
                        }

                        foreach (var str in strs)
                        {
                            exp.Operands.Add(Parse(str));
                        }

                        return exp;
                }
            }

            // This prefix must be tested before "{plc", which it also starts with; otherwise
            // plcstring text would be taken as a plain PLC value.
            if (text.StartsWith("{plcstring", StringComparison.CurrentCultureIgnoreCase))
            {
                var attrs = new List<Tuple<string, string>>();
                // ParseFlower returns the main text after the tag word and fills attrs with
                // key=value pairs. Keys are matched exactly and case-sensitively in the switches
                // that follow.
                var t = ParseFlower(text, attrs);
                var iu = new UDVPlcString();
                iu.PlcValue.Text = t;
                foreach (var attr in attrs)
                {
                    switch (attr.Item1)
                    {
                        // キャパシティ
                        case "Capacity":
                            try
                            {
                                // A Capacity value that is not a valid integer is dropped
                                // silently, leaving MaxinumCapacity unchanged.
                                iu.MaxinumCapacity = int.Parse(attr.Item2);
                            }
                            catch (Exception ex)
                            {

                            }
                            break;
                    }
                }
                try
                {
                    // UDVPlcString takes no type argument, so this cast works only when it is an
                    // IUDVValue<T> for the requested T. A mismatch is logged and answered with a
                    // default value.
                    return (IUDVValue<T>)iu;
                }
                catch (Exception ex)
                {
                    App.Log.WriteLine(ex.Message);
                    App.Log.WriteLine(ex.StackTrace);
                    return new UDVValue<T>()
                    {
                        Value = default(T),
                    };
                }
            }
            else if (text.StartsWith("{plc", StringComparison.CurrentCultureIgnoreCase))
            {
                // 論理変数系
                var sys = App.VS;
                var attrs = new List<Tuple<string, string>>();
                var t = ParseFlower(text, attrs);
                var iu = new UDVPlcValue<T>();
                iu.PlcValue.Text = t;
                foreach (var attr in attrs)
                {
                    switch (attr.Item1)
                    {
                        // データタイプ
                        case "DataType":
                            {
                                // The DataType attribute is matched against the ToString of each
                                // entry from App.VS. With no exact match, FirstOrDefault stores
                                // the element type's default.
                                iu.DataType = sys.GetDataTypes().FirstOrDefault(_dt => _dt.ToString().Equals(attr.Item2));
                            }
                            break;
                    }
                }
                return iu;
            }
            else if (text.StartsWith("{gcode", StringComparison.CurrentCultureIgnoreCase))
            {
                // G-Code変数系
                var attrs = new List<Tuple<string, string>>();
                var t = ParseFlower(text, attrs);
                // Only the main text is used for this tag; any attributes ParseFlower collected
                // are ignored.
                var iu = new UDVGCodeValue();

                // これだけ
                iu.VariableName = t;

                try
                {
                    return (IUDVValue<T>)iu;
                }
                catch (Exception ex)
                {
                    App.Log.WriteLine(ex.Message);
                    App.Log.WriteLine(ex.StackTrace);
                    return new UDVValue<T>()
                    {
                        Value = default(T),
                    };
                }
            }
            else if (text.StartsWith("{privilige", StringComparison.CurrentCultureIgnoreCase))
            {
                // パスワード
                var attrs = new List<Tuple<string, string>>();
                var t = ParseFlower(text, attrs);
                var iu = new UDVPriviligeLimit();

                try
                {
                    // The main text is a hexadecimal bit mask of allowed levels: bit 0 allows
                    // level 1, through bit 7 allowing level 8, and higher bits are ignored. For
                    // "5" (binary 101), levels 1 and 3 are added. Text that is not valid hex is
                    // logged and yields a default value.
                    var hex = uint.Parse(t, NumberStyles.HexNumber);

                    // 1～8が有効だから頑張る
                    for (int i = 1; i <= 8; i++)
                    {
                        if (((hex >> i - 1) & 1) != 0)
                            iu.Alloweds.Add(i);
                    }
                }
                catch (Exception ex)
                {
                    App.Log.WriteLine(ex.Message);
                    App.Log.WriteLine(ex.StackTrace);
                    return new UDVValue<T>()
                    {
                        Value = default(T),
                    };
                }

                foreach (var attr in attrs)
                {
                    switch (attr.Item1)
                    {
                        case "PasswordRelease":
                            try
                            {
                                // An unparsable PasswordRelease value is swallowed, leaving
                                // CanPasswordRelease as it was.
                                iu.CanPasswordRelease = bool.Parse(attr.Item2);
                            }
                            catch { }
                            break;
                    }
                }

                try
                {
                    return (IUDVValue<T>)iu;
                }
                catch (Exception ex)
                {
                    App.Log.WriteLine(ex.Message);
                    App.Log.WriteLine(ex.StackTrace);
                    return new UDVValue<T>()
                    {
                        Value = default(T),
                    };
                }
            }
            else if (text.StartsWith("{script", StringComparison.CurrentCultureIgnoreCase))
            {
                // スクリプトUDV
                var attrs = new List<Tuple<string, string>>();
                var t = ParseFlower(text, attrs);
                var iu = new UDVScriptValue<T>();
                // The main text names the getter, and an optional Setter attribute names the
                // setter; both are stored only as names.
                iu.GetterName = t;
                foreach (var attr in attrs)
                {
                    switch (attr.Item1)
                    {
                        // セッター
                        case "Setter":
                            iu.SetterName = attr.Item2;
                            break;
                    }
                }
                return iu;
            }
            else if (text.StartsWith("{pluginobject", StringComparison.CurrentCultureIgnoreCase))
            {
                // プラグインオブジェクトメンバ
                var attrs = new List<Tuple<string, string>>();
                var t = ParseFlower(text, attrs);
                // Attributes are read in two passes so that Assembly is resolved before Source,
                // whatever order they appear in; Source needs iu.Plugin. Each lookup goes through
                // ?., so a missing module or object leaves the members after it null instead of
                // throwing.
                var iu = new UDVPluginObjectMember<T>();
                foreach (var attr in attrs)
                {
                    switch (attr.Item1)
                    {
                        case "Assembly":
                            iu.Plugin = App.MC.Plugins.GetModule(attr.Item2)?.ExternalPlugin;
                            break;
                    }
                }
                foreach (var attr in attrs)
                {
                    switch (attr.Item1)
                    {
                        case "Source":
                            iu.PluginObject = iu.Plugin?.GetObject(attr.Item2);
                            break;
                    }
                }
                // The main text is the name of the property looked up on the plugin object's
                // runtime type; it stays null when there is no object or no such property.
                iu.PropertyInfo = iu.PluginObject?.GetType()?.GetProperty(t);
                return iu;
            }
            else if (text.StartsWith("{anim", StringComparison.CurrentCultureIgnoreCase))
            {
                // こんばーと
                var conv = new UDVConvert<string, T>();

                // アニメーション属性
                var attrs = new List<Tuple<string, string>>();
                var t = ParseFlower(text, attrs);     // テキスト

                var iu = new UDVAnimValue<T>();
                // The main text is the period in milliseconds and goes through int.Parse outside
                // any try, so non-numeric text throws out of Parse.
                iu.TimeSpan = int.Parse(t);             // ミリ秒
                // One converter is reused: its Source is replaced before each switch, so reading
                // conv.Value converts the current attribute's text to T. Repeat bypasses the
                // converter and throws from bool.Parse unless its text is a valid boolean.
                foreach (var attr in attrs)
                {
                    // コンバート
                    conv.Source = new UDVValue<string>()
                    {
                        Value = attr.Item2,
                    };

                    switch (attr.Item1)
                    {
                        // ふろむ
                        case "From":
                            iu.From = conv.Value;
                            break;

                        // とぅー
                        case "To":
                            iu.To = conv.Value;
                            break;

                        // すてっぷ
                        case "Step":
                            iu.Step = conv.Value;
                            break;

                        // りぴーと
                        case "Repeat":
                            iu.Repeat = bool.Parse(attr.Item2);
                            break;
                    }
                }
                return iu;
            }
            else if (text.StartsWith("{dateandtime"))
            {
                // 日にち
                var attrs = new List<Tuple<string, string>>();
                // The tag test above passes no comparison, so, unlike the other tags,
                // "{dateandtime" is matched case-sensitively. The main text names a UDVTimeFormat
                // member.
                var t = ParseFlower(text, attrs);     // テキスト
                var fmt = UDVTimeFormat.Clock_24_Sec;

                Enum.TryParse<UDVTimeFormat>(t, out fmt);
                return (IUDVValue<T>)new UDVDateAndTime()
                {
                    Format = fmt,
                };
            }
            else
            {
                // Anything else is a literal, including parenthesized text whose prefix was not
                // recognized. The text is converted to T once here, and the result is copied into
                // a plain UDVValue<T>, so the returned object holds a fixed value rather than a
                // converter.
                var conv = new UDVConvert<string, T>();
                conv.Source = new UDVValue<string>()
                {
                    Value = text,
                };
                return new UDVValue<T>()
                {
                    Value = conv.Value,
                };
            }
        }

        /// <summary>
        /// 水かっこの解析
        /// </summary>
        public static string ParseFlower(string text, IList<Tuple<string, string>> attrs)
        {
            // Skips to the first '{', then past the tag word up to whitespace, then past that
            // whitespace. Each step returns an empty string, without touching attrs, if the text
            // runs out. The tag word must be followed by whitespace: "{plc}" runs the first token
            // to the end and returns empty.
            int h = 0;
            for (; h < text.Length; h++)
            {
                if (text[h] == '{')
                    break;
            }
            if (h >= text.Length)
                return String.Empty;

            // 最初のトークン終わりまで飛ばす
            while (h < text.Length && !Char.IsWhiteSpace(text[h]))
            {
                h++;
            }
            if (h >= text.Length)
                return String.Empty;

            // スペース飛ばす
            while (h < text.Length && Char.IsWhiteSpace(text[h]))
            {
                h++;
            }
            if (h >= text.Length)
                return String.Empty;

            // 先頭
            int head = h;

            // 最初のコンマ、なければ }
            while (h < text.Length && text[h] != ',' && text[h] != '}')
            {
                h++;
            }

            // 返すやつ
            string ret = String.Empty;
            // The main text runs from the first non-space after the tag to the first ',' or '}',
            // and it is not trimmed. Tracing "{plc D100,DataType=Int16}": the tag ends at index 4,
            // the main text starts at 5 and stops at the ',' at 9, giving "D100".
            ret = text.SafeSub(head, h - head);

            // 適宜追記
            attrs.Clear();

            // } が出るまで
            while (h < text.Length && text[h] != '}')
            {
                // 先頭
                head = ++h;

                // = まで
                while (h < text.Length && text[h] != '=')
                {
                    h++;
                }

                // Each pass steps over the ',' that ended the previous part, reads the key up to
                // '=', then reads the value up to the next ',' or '}'. Neither is trimmed, so in
                // "a=1, b=2" the second key is " b". Continuing the trace above gives ("DataType",
                // "Int16"), and the loop ends on '}'. A part with no '=' runs the key scan to the
                // end of the text, which also ends the loop.
                string key = text.SafeSub(head, h - head);

                // 先頭
                head = ++h;

                // 最初の , か } まで
                while (h < text.Length && text[h] != ',' && text[h] != '}')
                {
                    h++;
                }

                // 返すやつ
                string attr = text.SafeSub(head, h - head);
                // Duplicate keys are all kept, in order. The callers' switches apply them one by
                // one, so for a plain assignment the last occurrence wins.
                attrs.Add(Tuple.Create(key, attr));
            }

            // お返し
            return ret;
        }

        /// <summary>
        /// UDV内に記述されたToStringを解析してUDVToStringに変換するとき
        /// </summary>
        protected static IUDVToString<T1> PackUDVToString<T1>(IList<string> args, string text)
        {
            // Arguments after the type name fill the options by position: index 1 sets NumberBase,
            // 2 sets NumberLess and 3 sets AccuracyAfterDot. A missing or non-integer argument is
            // swallowed and leaves that option untouched, so args INT, 16, 4 set only the first
            // two. The text is then parsed with the source type T1.
            var tos = new UDVToString<T1>();
            try
            {
                tos.NumberBase = int.Parse(args[1]);
            }
            catch (Exception ex) { }
            try
            {
                tos.NumberLess = int.Parse(args[2]);
            }
            catch (Exception ex) { }
            try
            {
                tos.AccuracyAfterDot = int.Parse(args[3]);
            }
            catch (Exception ex) { }

            tos.Source = UDVValue<T1>.Parse(text);
            return tos;
        }

        public override string ToString()
        {
            return this.Value.ToString();
        }

        public override bool Equals(object obj)
        {
            // Equality needs the exact same runtime type, so a subclass instance never equals a
            // plain UDVValue<T>, even with the same Value. Value.Equals throws
            // NullReferenceException when Value is a null reference; the catch then reports
            // equality only when both values are null.
            if (obj == null)
                return false;

            // 同じ型でなければ
            if (obj.GetType() != GetType())
                return false;

            var uvv = (UDVValue<T>)obj;
            try
            {
                return Value.Equals(uvv.Value);
            }
            catch (Exception ex)
            {
                return this.Value == null && uvv.Value == null;
            }
        }

        public override int GetHashCode()
        {
            try
            {
                // A null Value makes GetHashCode throw, and the catch maps that to 0, consistent
                // with Equals treating two nulls as equal.
                return Value.GetHashCode();
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        private T value;
        /// <summary>
        /// Reads return the field directly, while every write goes through the virtual _SetValue,
        /// which subclasses may override to change how assignments are stored or announced.
        /// </summary>
        public T Value
        {
            get => value; set
            {
                _SetValue(value);
            }
        }
        object IUDVValue.Value
        {
            // The untyped view casts the object to T. An object of another type throws
            // InvalidCastException, and unboxing null to a value-type T throws
            // NullReferenceException.
            get => Value; set
            {
                Value = (T)value;
            }
        }

        protected virtual void _SetValue(T value)
        {
            // Assigning a value equal to the current one, or null over null, returns early and
            // raises no PropertyChanged. Only a real change stores the value and notifies with the
            // name "Value": with T = int, setting 5 twice raises the event once, and setting 0 on
            // a fresh instance raises nothing.
            if (this.value == null && value == null)
                return;

            if (this.value != null && value != null && this.value.Equals(value))
                return;

            this.value = value;
            IvProp(nameof(Value));
        }

        public IUDVValue<T> Clone()
        {
            // Builds a plain UDVValue<T> carrying only Value, whatever the runtime type of this
            // instance. A reference-type Value is shared rather than copied, and event subscribers
            // are not carried over.
            return new UDVValue<T>()
            {
                Value = Value,
            };
        }

        /// <summary>
        /// The untyped interface clone hands back the same typed copy.
        /// </summary>
        IUDVValue IUDVValue.Clone() => Clone();

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given property name; the ?. read means nothing happens
        /// when there are no subscribers.
        /// </summary>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Holds a key fixed at construction and exposes it read-only through Key. Nothing in this
    /// class changes it afterwards, though subclasses can assign the protected field.
    /// </summary>
    public class UDVXamlObject : IUDVXamlObject
    {
        protected string key;

        public UDVXamlObject(string _key)
        {
            this.key = _key;
        }

        /// <summary>
        /// UDVの名前じゃなくてDynamicResourceで指定するためのキー。typeのToStringなどをセットする
        /// </summary>
        public string Key => key;

    }
}
