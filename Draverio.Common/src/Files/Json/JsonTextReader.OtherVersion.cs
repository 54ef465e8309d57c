/*
 * Reads a whole JSON text into memory and scans it once, storing in brace_jumps, for each opening
 * quote, bracket or brace, the index of its matching closer, and -1 at every other index.
 * JsonObject is a light view over a span of that text. It walks the span with a probe and uses
 * brace_jumps to jump over nested strings, arrays and objects, so properties and array items are
 * listed lazily without building a tree. Bare tokens such as numbers, true, false and null are
 * read as constant runs of letters, digits, dots and signs. Scan failures are stored in Error as a
 * JsonError rather than thrown, and the table is cleared from the failure point onward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Draverio.Common.Properties;

namespace Draverio.Common.Files.Json
{
    /// <remarks>
    /// JSON阅读器:
    /// </remarks> 
    public class JsonTextReader : IDisposable
    {
        /// <summary>
        /// JSON对象
        /// </summary>
        public class JsonObject
        {
            // 阅读器
            JsonTextReader reader = null;
            // 括号开始
            int brace_start = -1;
            // 括号结束
            int brace_end = -1;
            // 当前指针
            int probe = -1;
            // 常量
            bool is_const = false;
            // 构造
            public JsonObject(JsonTextReader _reader, int _brace_start, int _brace_end)
            {
                reader = _reader;
                brace_start = _brace_start;
                brace_end = _brace_end;
                // probe starts just after the opening quote, bracket or brace. NextProperty and
                // NextArrayItem move it past each item they return, so a view is walked once and
                // never rewound.
                probe = brace_start + 1;
            }

            /// <summary>
            /// 转换转义字符
            /// </summary>
            /// <returns></returns>
            private string Convert(string text)
            {
                // Undoes backslash escapes: \r, \n and \t become control characters, and any other
                // escaped character is kept as itself, so \" gives a quote and \\ gives one
                // backslash.
                var VV = new StringBuilder();
                bool FlagVConvert = false;
                foreach (char v in text)
                {
                    // 添加反斜杠后的字符
                    if (FlagVConvert)
                    {
                        FlagVConvert = false;
                        switch (v)
                        {
                            case 'r':
                                VV.Append('\r');
                                break;
                            case 'n':
                                VV.Append('\n');
                                break;
                            case 't':
                                VV.Append('\t');
                                break;
                            default: VV.Append(v); break;
                        };
                        continue;
                    }
                    // 添加反斜杠
                    if (v == '\\')
                        FlagVConvert = true;
                    else
                        VV.Append(v);
                }
                return VV.ToString();
            }

            /// <summary>
            /// 获取值
            /// </summary>
            /// <returns></returns>
            public string Value()
            {
                // Only strings and constants have a value; objects and arrays return empty. A
                // string's view spans quote to quote, so the text inside is taken from
                // brace_start+1 to brace_end-1. A constant's view stores its last character's
                // index as brace_end, so it is taken whole.
                if ((!is_const && reader.text[brace_start] != '"')) return string.Empty;
                var vs =
                    (is_const) ?
                    reader.text.SafeSubE(brace_start, brace_end) :
                    reader.text.SafeSubE(brace_start + 1, brace_end - 1)
                    ;
                vs = Convert(vs);
                return vs;
            }

            /// <summary>
            /// 获取下一个属性
            /// </summary>
            /// <param name="name"></param>
            /// <param name="value"></param>
            /// <returns></returns>
            public bool NextProperty(out string name, out JsonObject value)
            {
                name = string.Empty;
                value = null;
                // 不是对象就直接退出
                if (reader.text[brace_start] != '{') return false;
                // Scans forward from probe for the next marked opener. In a well-formed object
                // this is the quote of a property name; any other marked opener ends the walk with
                // false.
                while (probe < brace_end)
                {
                    if (reader.brace_jumps[probe] >= 0)
                    {
                        if (reader.text[probe] != '"') return false;
                        // 属性名称
                        int p = probe;
                        // p jumps to the name's closing quote, which the scan paired with its
                        // opening quote.
                        p = reader.brace_jumps[p];
                        name = reader.text.SafeSubE(probe + 1, p - 1);
                        name = Convert(name);
                        // 搜索冒号
                        p++;
                        // Only whitespace may stand between the name and the colon; any other
                        // character stops the walk with false.
                        for (; p < brace_end; ++p)
                        {
                            char v = reader.text[p];
                            if (char.IsWhiteSpace(v)) continue;
                            if (v == ':') break;
                            return false;
                        }
                        // 获取属性值
                        p++;
                        for (; p < brace_end; ++p)
                        {
                            // 不是空白
                            if (!char.IsWhiteSpace(reader.text[p]))
                            {
                                // A string, array or object value: the view spans the opener to
                                // its matching closer, and probe moves past the closer so the next
                                // call continues after this property.
                                if (reader.brace_jumps[p] >= 0)
                                {
                                    value = new JsonObject(reader, p, reader.brace_jumps[p]);
                                    p = reader.brace_jumps[p];
                                    probe = p + 1;
                                    return true;
                                }
                                // 是常量
                                int k = p;
                                // Otherwise the value is a bare constant made of letters, digits,
                                // '.', '-' and '+'. E.g. for 12.5} k stops at the brace, so the
                                // view runs from p to k-1 and covers 12.5.
                                for (; k < brace_end; k++)
                                {
                                    char ch = reader.text[k];
                                    if ((!char.IsLetterOrDigit(ch)) && ch != '.' && ch != '-' && ch != '+') break;
                                }
                                value = new JsonObject(reader, p, k - 1);
                                value.is_const = true;
                                probe = k;
                                return true;
                            }
                        }
                    }
                    // Unmarked characters such as whitespace, commas and closers are stepped over
                    // one at a time.
                    probe++;
                }
                return false;
            }

            /// <summary>
            /// 获取下一个元素
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public bool NextArrayItem(out JsonObject value)
            {
                value = null;
                // 不是数组就直接退出
                if (reader.text[brace_start] != '[') return false;
                // Items are found the same way as property values: a marked opener gives a nested
                // view, a run of constant characters gives a constant, and commas and whitespace
                // match neither case and are skipped.
                while (probe < brace_end)
                {
                    if (reader.brace_jumps[probe] >= 0)
                    {
                        value = new JsonObject(reader, probe, reader.brace_jumps[probe]);
                        probe = reader.brace_jumps[probe];
                        probe++;
                        return true;
                    }
                    // 是常量
                    int k = probe;
                    for (; k < brace_end; k++)
                    {
                        char ch = reader.text[k];
                        if ((!char.IsLetterOrDigit(ch)) && ch != '.' && ch != '-' && ch != '+') break;
                    }
                    // k equals probe when the current character cannot start a constant, e.g. a
                    // comma, so nothing is returned and probe moves on.
                    if (k > probe)
                    {
                        value = new JsonObject(reader, probe, k - 1);
                        value.is_const = true;
                        probe = k;
                        return true;
                    }
                    probe++;
                }
                return false;
            }
        }

        /// <summary>
        /// JSON错误
        /// </summary>
        public class JsonError
        {
            // 阅读器
            JsonTextReader reader = null;
            // 消息
            string message = null;
            // 位置
            int position = -1;

            // 构造
            public JsonError(JsonTextReader _reader, string _message, int _position)
            {
                reader = _reader;
                message = _message;
                position = _position;
            }

            /// <summary>
            /// 获取错误文本
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                int l, c;
                {
                    l = c = 1;
                    for (int i = 0; i < position; ++i)
                    {
                        // An offset past the end stops counting at the end of the text.
                        if (i >= reader.text.Length) break;
                        switch (reader.text[i])
                        {
                            case '\n':
                                l++;
                                c = 1;
                                break;
                            case '\r':
                                l++;
                                c = 1;
                                if (i + 1 < reader.text.Length && reader.text[i + 1] == '\n') i++;
                                break;
                            default:
                                c++;
                                break;
                        }
                    }
                }
                return string.Format(Resources.Format_JsonError_0msg_1row_2col, message, l, c);
            }
        }

        // 阅读器
        System.IO.TextReader reader = null;
        // 文字
        string text = null;
        // 括号[]{}的跳转行列
        int[] brace_jumps = null;
        // 错误
        JsonError error = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="reader">阅读器</param>
        public JsonTextReader(System.IO.TextReader reader)
        {
            // The whole scan runs in the constructor, so Error is already set when the caller gets
            // the reader.
            this.reader = reader;
            Init();
        }

        public void Dispose()
        {
            // Only drops references; the TextReader itself is not closed here.
            reader = null;
            text = null;
            brace_jumps = null;
        }

        /// <summary>
        /// 获取错误
        /// </summary>
        public JsonError Error => error;

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // 防止重复扫描
            if (brace_jumps != null) return;
            // With no reader, text and brace_jumps stay null.
            if (reader == null) return;
            // 括号栈：元素用下标表达
            List<int> bracelist = new List<int>();
            // 字符串状态
            bool instr = false;
            // 字符串转移状态
            bool safecode = false;
            // 错误位置
            int ep = 0;
            // 报错
            try
            {
                // 读取文件
                text = reader.ReadToEnd();
                // 函数跳转
                brace_jumps = new int[text.Length];
                // 扫描字符串
                for (int i = 0; i < text.Length; i++)
                {
                    // 发生错误的时候报[i]
                    ep = i;
                    // 函数上未标记
                    brace_jumps[i] = -1;
                    // 字符串
                    if (instr)
                    {
                        // Inside a string only quotes and backslashes matter. safecode means the
                        // previous character was an unpaired backslash, so \" does not end the
                        // string but \\" does: the two backslashes cancel and the quote closes.
                        switch (text[i])
                        {
                            case '"':
                                if (!safecode)
                                {
                                    // The string's opening quote is on top of the stack; it gets
                                    // this closing quote's index and is popped.
                                    brace_jumps[bracelist.LastOrDefault()] = i;
                                    bracelist.RemoveAt(bracelist.Count - 1);
                                    instr = false;
                                }
                                safecode = false;
                                break;
                            case '\\':
                                safecode = !safecode;
                                break;
                            default:
                                safecode = false;
                                break;
                        };
                        continue;
                    }
                    // 不是字符串情况下
                    switch (text[i])
                    {
                        // 字符串：双引号
                        // 字符串return "____"然后闸门会在第一个双引号位置，最后一个双引号位置生成
                        // 而闸门的字符是跳过第一个双引号的
                        case '"':
                            // Quotes share the bracket stack, and instr skips everything until the
                            // closing quote, so a bracket inside a string is never paired.
                            instr = true;
                            bracelist.Add(i);
                            break;
                        // 括号：左口
                        case '[':
                        case '{':
                            bracelist.Add(i);
                            break;
                        // 括号：右口
                        case ']':
                        case '}':
                            // The closer must match the kind of the latest open bracket; e.g. [}
                            // throws, and the message is stored in Error at this index.
                            if (bracelist.Count > 0)
                            {
                                int Left = bracelist.LastOrDefault();
                                // 左括号右边
                                char br = text[i];
                                switch (br)
                                {
                                    case ']':
                                        if (text[Left] != '[') throw new Exception(string.Format(Resources.Format_WrongBraceCouple_0left_1right, text[Left], text[i]));
                                        break;
                                    case '}':
                                        if (text[Left] != '{') throw new Exception(string.Format(Resources.Format_WrongBraceCouple_0left_1right, text[Left], text[i]));
                                        break;
                                }
                                // Only the opener's slot gets the match. The closer's slot stays
                                // -1, which is what lets JsonObject walks step over closers.
                                brace_jumps[Left] = i;
                                bracelist.RemoveAt(bracelist.Count - 1);
                            }
                            else throw new Exception(string.Format(Resources.Format_MissLeftBrace_0char, text[i]));
                            break;
                    }
                }
                // Anything still open at the end is reported at the innermost unclosed opener.
                if (bracelist.Count > 0)
                {
                    int Left = bracelist.LastOrDefault();
                    // ep moves to the opener, so the error position and the clearing of
                    // brace_jumps both start there, and walks stop at that opener.
                    ep = Left;
                    throw new Exception(string.Format(Resources.Format_MissRightBrace_0char, text[Left]));
                }
            }
            catch (Exception e)
            {
                // 记录错误
                error = new JsonError(this, e.Message, ep);
                // 确保后续没有扫描
                for (int i = ep; i < brace_jumps.Length; i++)
                    brace_jumps[i] = -1;
            }
        }

        /// <summary>
        /// 读取根节点
        /// </summary>
        /// <returns></returns>
        public JsonObject GetRootObject()
        {
            // The root is the first marked opener in the text; characters before it are skipped.
            // null is returned when nothing was marked, e.g. for a bare top-level constant or an
            // error at the very start.
            for (int i = 0; i < brace_jumps.Length; ++i)
            {
                if (brace_jumps[i] >= 0)
                {
                    return new JsonObject(this, i, brace_jumps[i]);
                };
            }
            return null;
        }
    }
}
