/*
 * Parses HTML-like text into a tree of elements that store only index and length spans into the
 * source text, and decodes a few character entities whenever a span is read. A single
 * left-to-right scan tracks the tag being read and a stack of unclosed start tags. A closing tag
 * pops that stack until it finds a start tag with the same name; tags popped on the way become
 * elements without content, and their children move onto the matched element. A small query
 * language is parsed by MHRegex.Parse into a tree of matchers (dotted paths, and/or/xor, not,
 * attribute comparisons, attribute getters). Each matcher's Hit tests one element, and its Find
 * filters the top-level elements of a document or the direct children of an element.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.IO;
using System.Dynamic;
using System.Threading.Tasks;
using System.Net;

namespace Draverio.Html
{
    /// <summary>
    /// An attribute of a parsed element, kept as two spans into the document text; its name and
    /// value are decoded through the parent element's document each time they are read.
    /// </summary>
    public class MHAttribute
    {
        private MHElement parent = null;
        /// <summary>
        /// Span of the name token in front of '='. The parser sets it when it meets the '=' and may
        /// include leading whitespace, which LocalName trims.
        /// </summary>
        internal MHStringSnap snap_name = MHStringSnap.Undefined;
        /// <summary>
        /// Span of the value including both quote characters. The parser sets the index at the
        /// opening quote and the length at the matching closing quote, so an unquoted value leaves
        /// this as MHStringSnap.Undefined.
        /// </summary>
        internal MHStringSnap snap_value = MHStringSnap.Undefined;

        internal MHAttribute(MHElement _parent)
        {
            parent = _parent;
            snap_name = MHStringSnap.Undefined;
            snap_value = MHStringSnap.Undefined;
        }

        public override string ToString()
        {
            return string.Format("{0}={1}", parent.Document.GetText(snap_name), parent.Document.GetText(snap_value));
        }

        public MHElement Parent { get { return parent; } }
        
        /// <summary>
        /// GetText decodes entities, and Trim removes any whitespace that the backward scan from
        /// '=' picked up in front of the name.
        /// </summary>
        public string LocalName { get { return parent.Document.GetText(snap_name).Trim(); } }

        /// <summary>
        /// Qualifies the name with the parent's dotted path, e.g. "html.body.a.href".
        /// </summary>
        public string Name { get { return string.Format("{0}.{1}", parent.Name, LocalName); } }

        /// <summary>
        /// Drops the first and last characters of the span, which are the quotes: a span of "x" at
        /// index 10 with length 3 reads GetText(11, 1), giving x.
        /// </summary>
        public string Value { get { return parent.Document.GetText(snap_value.index + 1, snap_value.length - 2); } }
    }

    /// <summary>
    /// Parser state for one tag from '&lt;' to '&gt;': its span, the flags gathered while scanning
    /// it, and the element created for it the first time it is needed.
    /// </summary>
    public class MHBraceSignal
    {
        internal MHElement element = null;
        internal MHBraceFlags flags = MHBraceFlags.None;
        internal MHStringSnap snap = MHStringSnap.Undefined;
    }

    public class MHDocument
    {
        /// <summary>
        /// User-agent value that LoadFromUrl sets on HTTP requests; only the first entry is read.
        /// </summary>
        public static string[] ExplorerHeaders = { "Mozilla/5.0 (Windows NT 6.3; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36" };

        /// <summary>
        /// 根据互联网址加载
        /// </summary>
        public static async Task<MHDocument> LoadFromUrl(string url)
        {
            // Runs the blocking WebRequest download on a pool thread. Any exception thrown while
            // requesting, reading or parsing is swallowed, and the task then yields null instead
            // of a document.
            return await Task.Factory.StartNew(() =>
            {
                WebRequest webreq = null;
                WebResponse webrsp = null;
                StreamReader webstm = null;
                try
                {
                    webreq = WebRequest.Create(url);
                    if (webreq is HttpWebRequest) ((HttpWebRequest)webreq).UserAgent = ExplorerHeaders[0];
                    webrsp = webreq.GetResponse();
                    // StreamReader(stream) decodes as UTF-8 unless a byte order mark says
                    // otherwise; the response's declared charset is not passed to it.
                    webstm = new StreamReader(webrsp.GetResponseStream());
                    return Parse(webstm.ReadToEnd());
                }
                catch (Exception)
                {
                    return null;
                }
                finally
                {
                    // Releases the reader, then the response, then the request, and skips any that
                    // were never created because an earlier step threw.
                    if (webstm != null) webstm.Close();
                    if (webrsp != null) webrsp.Close();
                    if (webreq != null) webreq.Abort();
                }
            });
        }
        /// <summary>
        /// 解析源代码
        /// </summary>
        public static MHDocument Parse(string _text)
        {
            // The text must be stored before parsing, because Parse2List calls doc.GetName on tag
            // spans and that reads doc.text.
            MHDocument doc = new MHDocument() { text = _text };
            IList<MHElement> eles = Parse2List(doc, _text, 0, _text.Length);
            doc.elements.AddRange(eles);
            return doc;
        }
        
        /// <summary>
        /// 解析源代码
        /// </summary>
        protected static IList<MHElement> Parse2List(MHDocument _document, string _text, int _start, int _count)
        {
            // results holds top-level elements only; nested ones are reached through their
            // parents' element lists.
            List<MHElement> results = new List<MHElement>();

            // Open start tags waiting for their end tag. Enumerating a Stack<T> runs from the most
            // recent push, so FirstOrDefault is the innermost open tag and Last is the outermost.
            Stack<MHBraceSignal> br_stack = new Stack<MHBraceSignal>();
            // The tag currently between '<' and '>', or null while scanning text outside tags.
            MHBraceSignal br_now = null;
            MHBraceSignal br_tmp = null;
            // The attribute whose quoted value is still expected; it is set at '=' and cleared at
            // the closing quote.
            MHAttribute attri = null;
            // The previous character, used to recognise the pairs "</", "<!" and "/>".
            char tmp = '\0';

            // Creates the element for the current tag, parents it to the innermost open tag's
            // element and adds it to that element's children. Because of the null checks it acts
            // at most once per tag, whether it is first triggered by an '=' or by the '>'.
            Action _do_enter_element = () =>
            {
                if (br_now == null) return;
                if (br_now.element != null) return;
                MHBraceSignal br_parent = br_stack.FirstOrDefault();
                MHElement ele_parent = br_parent != null ? br_parent.element : null;
                MHElement ele_this = new MHElement(_document, ele_parent);
                br_now.element = ele_this;
                if (br_parent != null) br_parent.element.elements.Add(ele_this );
            };

            /* 语义解析判断 */
            for (int i = _start; i < _start + _count; i++)
            {
                char c = _text[i];
                switch (c)
                {
                    // A '<' seen while a tag is already open, e.g. inside a quoted attribute
                    // value, is ignored, so a tag's span starts at its first '<'.
                    case '<': /* 若符号左尖括号且不处于括号内容中开始新尖括号 */
                        if (br_now == null)
                        {
                            br_now = new MHBraceSignal();
                            br_now.snap.index = i;
                        }
                        break;
                    case '>': /* 若符号右尖括号且处于尖括号内结束该尖括号 */
                        // A '>' inside a quoted value does not end the tag.
                        if (br_now != null && (br_now.flags & MHBraceFlags.InputingString) == 0)
                        {
                            // Tags opened with "<!", such as comments and "<!DOCTYPE html>", are
                            // discarded at their first unquoted '>' without creating an element.
                            if ((br_now.flags & MHBraceFlags.CommentOnly) != 0)
                            {
                                br_now = null;
                                br_tmp = null;
                                break;
                            }
                            // A '/' right before '>' marks a self-closing tag like "<br/>".
                            if (tmp == '/') br_now.flags |= MHBraceFlags.SelfEndOfElement;
                            // The span runs from '<' through '>': "<br/>" starting at index 5 ends
                            // at i = 9, giving length 5.
                            br_now.snap.length = i - br_now.snap.index + 1;

                            if ((br_now.flags & MHBraceFlags.EndOfElement) != 0)
                            { /* 找到了一个元素全部结尾 */
                                // GetName skips the leading "</", so "</div>" yields div. The
                                // comparison below is ordinal, so names must match in case.
                                string name = _document.GetName(br_now.snap);
                                List<MHBraceSignal> bs_tmp = new List<MHBraceSignal>();
                                br_tmp = br_now;
                                // Example "<a><b></a>": the stack holds b above a. Popping b does
                                // not match "a", so b keeps only its start-tag span and goes into
                                // bs_tmp. Popping a matches, and a spans from its start tag
                                // through "</a>".
                                while (br_stack.Count() > 0)
                                { /* 向前遍历开始花括号以获取内容，直到开头元素名称和当前结尾元素名称相同 */
                                    br_now = br_stack.Pop();
                                    // Makes sure the popped tag has an element; for tags pushed by
                                    // the nesting branch below it already exists.
                                    _do_enter_element();

                                    string nm = _document.GetName(br_now.snap);
                                    // A tag popped off the bottom of the stack is top-level, so it
                                    // is added to results whether or not its name matched.
                                    if (br_stack.Count() == 0) results.Add(br_now.element);
                                    if (nm.Equals(name))
                                    { /* 找到匹配 */
                                        // Example "<p>hi</p>" at 0: start tag index 0 length 3,
                                        // end tag index 5 length 4. The element spans 0 to 5+4
                                        // (length 9), and the inner span starts at 3 with length
                                        // 5−3 = 2, which reads "hi".
                                        br_now.element.snap.index = br_now.snap.index;
                                        br_now.element.snap.length = br_tmp.snap.index + br_tmp.snap.length - br_now.element.snap.index;
                                        br_now.element.snap_inner.index = br_now.snap.index + br_now.snap.length;
                                        br_now.element.snap_inner.length = br_tmp.snap.index - br_now.element.snap_inner.index;
                                        break;
                                    }
                                    // An unmatched start tag is treated like a void element: its
                                    // span is its start tag only and it has no inner text.
                                    br_now.element.snap.index = br_now.snap.index;
                                    br_now.element.snap.length = br_now.snap.length;
                                    br_now.element.snap_inner = MHStringSnap.Undefined;
                                    bs_tmp.Add(br_now);
                                }
                                // Moves the children of each unmatched tag up onto the matched
                                // element, after its existing children. For "<a><b><c></a>", a
                                // ends with children b and c, and b is left empty. The loop stops
                                // at br_now, which is the last entry when no name matched.
                                foreach (MHBraceSignal bs in bs_tmp)
                                { /* 将标记加入到匹配元素上 */
                                    if (bs == br_now) break;
                                    if (bs.element != null)
                                    {
                                        br_now.element.elements.AddRange(bs.element.Elements);
                                        bs.element.elements.Clear();
                                    }
                                }
                                // Resets the parent of every child, including the ones just moved
                                // up, to the matched element.
                                if (br_now.element != null)
                                foreach (MHElement ele in br_now.element.elements)
                                { /* 自下而上调整所有元素的父是该元素 */
                                    ele.parent = br_now.element;
                                }
                            }
                            else if ((br_now.flags & MHBraceFlags.SelfEndOfElement) != 0)
                            { /* 找到了一个自结尾的元素 */
                                // A self-closing tag never goes on the stack. Its span is the
                                // whole tag, and it is top-level when no start tag is open.
                                _do_enter_element();
                                br_now.element.snap = br_now.snap;
                                br_now.element.snap_inner = MHStringSnap.Undefined;
                                if (br_stack.Count() == 0) results.Add(br_now.element);
                            }
                            else
                            { /* 没找到元素结尾表示之后要嵌套 */
                                // A start tag becomes an element at once and stays open on the
                                // stack, so tags met later attach to it as children.
                                _do_enter_element();
                                br_stack.Push(br_now);
                            }
                            // Clearing the current tag lets the next '<' start a new one; attri is
                            // not reset here.
                            br_now = null;
                            br_tmp = null;
                        }
                        break;
                    case '/': /* 若符号斜线则查看是否需要结尾 */
                        if (br_now != null && (br_now.flags & MHBraceFlags.InputingString) == 0)
                        {
                            // Only a '/' directly after '<' marks an end tag, so "< /p>" is not
                            // one.
                            if (tmp == '<') br_now.flags |= MHBraceFlags.EndOfElement;
                        }
                        break;
                    case '!': /* 若符号为感叹号则查看是否为注释内容 */
                        if (br_now != null && (br_now.flags & MHBraceFlags.InputingString) == 0)
                        {
                            // "<!" flags the tag as a comment or declaration, to be dropped at its
                            // '>'.
                            if (tmp == '<') br_now.flags |= MHBraceFlags.CommentOnly;
                        }
                        break;
                    case '=': /* 若符号为等号则查看是否需要赋值属性 */
                        if (br_now != null && (br_now.flags & MHBraceFlags.InputingString) == 0)
                        {
                            // Scans back from '=' over whitespace to the last name character p,
                            // then back to the whitespace q before the name. In "<a href =" with
                            // '=' at 8, p lands on 6 and q on 2, so the name span covers " href"
                            // with index 2 and length 5, including the leading space.
                            int p = i - 1;
                            while (p >= _start && char.IsWhiteSpace(_text[p])) p--;
                            int q = p;
                            while (q >= _start && !char.IsWhiteSpace(_text[q])) q--;
                            _do_enter_element();
                            // The attribute is attached to the element straight away; its value
                            // span is filled only if a quote follows.
                            attri = new MHAttribute(br_now.element);
                            br_now.flags |= MHBraceFlags.AssigningAttribute;
                            br_now.element.attributes.Add(attri);
                            attri.snap_name.index = q;
                            attri.snap_name.length = p - q + 1;
                        }
                        break;
                    case '"':
                    case '\'': /* 若符号引号则查看是否为字符串 */
                        // Quotes outside a tag or inside a "<!" tag are not treated as strings, so
                        // they cannot hide the '>' that ends a comment.
                        if (br_now != null && (br_now.flags & MHBraceFlags.CommentOnly) == 0)
                        {
                            if ((br_now.flags & MHBraceFlags.InputingString) == 0)
                            { /* 不是字符串则开始字符串 */
                                br_now.flags |= MHBraceFlags.InputingString;
                                // Records which quote opened the string, so that in 'say "hi"' the
                                // inner double quotes do not end it.
                                if (c == '\'') br_now.flags |= MHBraceFlags.StringSingleSymbol;
                                // The value span starts at the opening quote only when an '='
                                // preceded it; other quoted text just switches string mode on and
                                // off.
                                if (attri != null) attri.snap_value.index = i;
                            }
                            else
                            { /* 是字符串则结束字符串 */
                                if ((c == '"' && (br_now.flags & MHBraceFlags.StringSingleSymbol) == 0)
                                   || (c == '\'' && (br_now.flags & MHBraceFlags.StringSingleSymbol) != 0))
                                {
                                    br_now.flags &= ~MHBraceFlags.AssigningAttribute;
                                    br_now.flags &= ~MHBraceFlags.StringSingleSymbol;
                                    br_now.flags &= ~MHBraceFlags.InputingString;
                                    // The length includes both quotes: an opening quote at 9 and a
                                    // closing quote at 11 give length 3, and MHAttribute.Value
                                    // strips the quotes.
                                    if (attri != null) attri.snap_value.length = i - attri.snap_value.index + 1;
                                    attri = null;
                                }
                            }
                        }
                        break;
                }
                // tmp is updated for every character, whitespace included, which is why the pair
                // checks above need the two characters to be adjacent.
                tmp = c;
            }

            /* 返回解析结果 */
            foreach (MHBraceSignal bs in br_stack)
            {
                // Tags still open at the end keep only their start-tag span. Only the outermost
                // one is added to results, because each inner open tag is already a descendant of
                // it.
                bs.element.snap = bs.snap;
                bs.element.snap_inner = MHStringSnap.Undefined;
            }
            if (br_stack.Count() > 0) results.Add(br_stack.Last().element);
            return results;
        }

        /// <summary>
        /// The single source string that every element and attribute span indexes into.
        /// </summary>
        private string text = string.Empty;
        private List<MHElement> elements = new List<MHElement>();
        public string Text { get { return text; } }

        public IEnumerable<MHElement> Elements { get { return elements; } }

        /// <summary>
        /// Returns the slice with entities decoded. p holds the position of a pending '&amp;';
        /// characters after it are left out until a ';' closes the entity, so text after an '&amp;'
        /// with no later ';' in the slice is dropped. For example "a&amp;lt;b" becomes "a&lt;b".
        /// </summary>
        internal string GetText(int index, int length)
        {
            // Empty text, a non-positive length or an index past the end yields ""; a negative
            // index is raised to 0 and the length is clipped to the end of the text.
            if (string.IsNullOrEmpty(text)) return string.Empty;
            if (length <= 0) return string.Empty;
            if (index >= text.Length) return string.Empty;
            StringBuilder sb = new StringBuilder();
            int p = -1;
            index = Math.Max(index, 0);
            length = Math.Min(length, text.Length - index);
            for (int i = index; i < index + length; i++)
            {
                char c = text[i];
                switch (c)
                {
                    case '&':
                        // A second '&' while one is pending is kept inside the entity name, so
                        // "&&amp;" looks up "&amp", finds nothing, and outputs nothing.
                        if (p >= 0) break;
                        p = i;
                        break;
                    case ';':
                        // A ';' with no pending '&' is ordinary text.
                        if (p < 0)
                        {
                            sb.Append(c);
                            break;
                        }
                        // Entities are decoded in two ways: by name from SpecialKeywords, or as
                        // decimal "&#NNN;". For example, "&#65;" becomes (char)65. An entity of
                        // neither kind is dropped from the output.
                        string kw = text.Substring(p + 1, i - p - 1);
                        p = -1;
                        string kr = null;
                        int cd = 0;
                        if (SpecialKeywords.TryGetValue(kw, out kr))
                        {
                            sb.Append(kr);
                            break;
                        }
                        if (kw.StartsWith("#") && int.TryParse(kw.Substring(1),out cd))
                        {
                            sb.Append((char)cd);
                            break;
                        }
                        break;
                    default:
                        if (p < 0) sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }
        internal string GetText(MHStringSnap snap)
        {
            return GetText(snap.index, snap.length);
        }
        /// <summary>
        /// Reads a tag name from a span: it skips any '&lt;' and '/' characters, then whitespace,
        /// and stops at '&gt;', '/' or whitespace. For example "&lt;/ div &gt;" gives div.
        /// </summary>
        internal string GetName(MHStringSnap snap)
        {
            int p, q;
            p = snap.index;
            while(p < snap.index + snap.length && p < text.Length && (text[p] == '<' || text[p] == '/')) p++;
            while (p < snap.index + snap.length && p < text.Length && char.IsWhiteSpace(text[p])) p++;
            q = p;
            while (q < snap.index + snap.length && q < text.Length && (text[q] != '>') && text[q] != '/' && !char.IsWhiteSpace(text[q])) q++;
            return GetText(p, q - p);
        }

        /// <summary>
        /// Named entities that GetText decodes. Lookups are case-sensitive, and nbsp maps to a
        /// plain space.
        /// </summary>
        private static Dictionary<string, string> SpecialKeywords = new Dictionary<string, string>();
        static MHDocument()
        {
            SpecialKeywords.Add("quot", "\"");
            SpecialKeywords.Add("amp", "&");
            SpecialKeywords.Add("lt", "<");
            SpecialKeywords.Add("gt", ">");
            SpecialKeywords.Add("nbsp", " ");
        }
    }

    /// <summary>
    /// A parsed element. snap covers the element from its start tag through its end tag, or only
    /// the start tag when it is self-closing or unclosed; snap_inner covers the text between the
    /// tags.
    /// </summary>
    public class MHElement
    {
        private MHDocument document = null;
        internal MHElement parent = null;
        internal List<MHElement> elements = null;
        internal List<MHAttribute> attributes = null;
        internal MHStringSnap snap = MHStringSnap.Undefined;
        /// <summary>
        /// Has no initializer; the parser assigns it when it fixes the element's span, and gives it
        /// MHStringSnap.Undefined when the element has no end tag.
        /// </summary>
        internal MHStringSnap snap_inner;

        internal MHElement(MHDocument _document, MHElement _parent)
        {
            document = _document;
            parent = _parent;
            elements = new List<MHElement>();
            attributes = new List<MHAttribute>();
            snap = MHStringSnap.Undefined;
        }

        public override string ToString()
        {
            return document.GetText(snap);
        }

        public MHDocument Document { get { return document; } }
        public MHElement Parent { get { return parent; } }
        public IEnumerable<MHElement> Elements { get { return elements; } }
        public IEnumerable<MHAttribute> Attributes { get { return attributes; } }
        /// <summary>
        /// Taken from the element's span, so this is the start tag's name.
        /// </summary>
        public string LocalName { get { return document.GetName(snap).Trim(); } }
        /// <summary>
        /// Dotted path from the root, e.g. "html.body.div".
        /// </summary>
        public string Name { get { return parent == null ? LocalName : string.Format("{0}.{1}", parent.Name, LocalName); } }
        /// <summary>
        /// The inner text with entities decoded and trimmed; nested tags stay in it as markup.
        /// </summary>
        public string Value { get { return document.GetText(snap_inner).Trim(); } }

        public MHAttribute GetAttribute(string name)
        {
            // The first attribute whose trimmed name equals name exactly (ordinal comparison);
            // null when there is none.
            return attributes.FirstOrDefault(attr => attr.LocalName.Equals(name));
        }
    }

    /// <summary>
    /// Base of the query matchers. Parse(string) splits query text into alternating operands and
    /// operators, then builds a path, inversion, getter or operator tree.
    /// </summary>
    public abstract class MHRegex
    {
        public static MHRegex Parse(string text)
        {
            try
            {
                // The catch below wraps this exception in an MHRegexException that carries the
                // text.
                if (string.IsNullOrEmpty(text)) throw new ArgumentException("表达式为空。");
                text = text.Trim();
                Match m;
                // Number of top-level parenthesised groups that have been closed; used to unwrap
                // an expression that is one group.
                int braceSquare = 0;
                // Current parenthesis depth. Groups are captured as one token and parsed again
                // later.
                int braceFull = 0;
                bool isEscape = false;
                bool isString = false;
                bool isspecial = false;
                // Tokens alternate: items[0], opers[0], items[1], and so on. flags[k] belongs to
                // items[k].
                List<string> items = new List<string>();
                List<string> opers = new List<string>();
                List<MHExpressionItemFlag> flags = new List<MHExpressionItemFlag>();
                MHExpressionItemFlag flag = MHExpressionItemFlag.None; 
                StringBuilder splitter = new StringBuilder();

                // Flushes the buffered token: it becomes an item when items and opers have equal
                // counts, otherwise an operator. This is how a word such as "and" ends up as an
                // operator. "x=1 and y=2" gives items x, 1, y, 2 and operators =, and, =.
                Action _add_items_opers = () =>
                {
                    if (!string.IsNullOrEmpty(splitter.ToString().Trim()))
                    {
                        if (items.Count() == opers.Count())
                        {
                            items.Add(splitter.ToString());
                            flags.Add(flag);
                        }
                        else opers.Add(splitter.ToString());

                        flag = MHExpressionItemFlag.None;
                    }
                    splitter.Clear();
                };

                // Entering a run of operator symbols flushes the preceding word, so "a>=b" splits
                // into "a", ">=" and "b" without spaces.
                Action _append_oper1 = () => {
                    if (!isspecial) { _add_items_opers(); isspecial = true; }
                };

                // Leaving a run of operator symbols flushes the operator before a word starts.
                Action _append_oper0 = () =>{
                    if (isspecial) { _add_items_opers(); isspecial = false; }
                };
                
                foreach(char c in text){
                    // After a backslash, the next character other than a backslash is copied
                    // literally without the backslash, so an escaped quote does not toggle string
                    // mode.
                    if (isEscape && c != '\\')
                    {
                        isEscape = false;
                        splitter.Append(c);
                        continue;
                    }
                    switch(c){
                        case '\\':
                            isEscape = !isEscape;
                            // Two backslashes in a row produce one backslash.
                            if (!isEscape) splitter.Append(c);
                            break;
                        case '"':
                            // Outside parentheses the quote characters are dropped and the quoted
                            // text becomes one token, so a="x y" yields the item x y. Inside
                            // parentheses they are kept for the recursive parse.
                            isString = !isString;
                            if (braceFull > 0) { splitter.Append(c); break; }
                            _add_items_opers();
                            isspecial = false;
                            break;
                        case '(':
                            if (isString) { splitter.Append(c); break; }
                            // Only the outermost '(' flushes the buffer and starts a group; deeper
                            // ones are copied into the group's text.
                            if (braceFull++ != 0) { splitter.Append(c); break; }
                            _add_items_opers();
                            isspecial = false;
                            splitter.Append(c);
                            break;
                        case ')':
                            if (isString) { splitter.Append(c); break; }
                            // Closing the outermost parenthesis flushes the whole group,
                            // parentheses included, as one token and counts it.
                            if ((--braceFull) == 0)
                            {
                                splitter.Append(c);
                                _add_items_opers();
                                braceSquare ++;
                            }
                            if (braceFull < 0) throw new ArgumentException("左括号丢失。");
                            if (braceFull > 0) splitter.Append(c);
                            break;
                        default:
                            if (isString || braceFull > 0) { splitter.Append(c); break; }
                            switch (c)
                            {
                                case ' ':
                                case '\t':
                                case '\r':
                                case '\n':
                                    _add_items_opers(); 
                                    isspecial = false;
                                    break;
                                case '=':
                                case '>':
                                case '<':
                                case '+':
                                case '-':
                                case '*':
                                case '/':
                                    _append_oper1();
                                    splitter.Append(c);
                                    break;
                                case '@':
                                    _append_oper0();
                                    // An '@' at the start of a token marks that token as a regular
                                    // expression and is not kept; elsewhere it is a literal. In
                                    // href=@^http the item ^http gets TextRegular.
                                    if (splitter.Length == 0) flag |= MHExpressionItemFlag.TextRegular;
                                    else splitter.Append(c);
                                    break;
                                default:
                                    _append_oper0();
                                    splitter.Append(c);
                                    break;
                            }
                            break;
                    }
                }
                _add_items_opers();
                if (braceFull < 0) throw new ArgumentException("左括号丢失。");
                if (braceFull > 0) throw new ArgumentException("右括号丢失。");
                // A single group spanning the whole text is unwrapped and parsed again: "(a=1)"
                // becomes "a=1". "(a) and (b)" counts two groups and is not unwrapped.
                if (braceSquare == 1 && text.StartsWith("(") && text.EndsWith(")"))
                {
                    return Parse(text.Substring(1, text.Length - 2));
                }

                // Matches two or more parenthesised steps joined by '.', where no step contains
                // ')'. For example "($name=div).(href)" yields an attribute comparison step
                // followed by a getter step.
                if ((m = MHPathRegex.TextRegex.Match(text)).Success)
                {
                    /* 是路径表达式 */
                    MHPathRegex prexp = new MHPathRegex();
                    items.Clear();
                    items.Add(m.Groups[1].Value);
                    foreach (Capture cap in m.Groups[3].Captures) items.Add(cap.Value);
                    foreach (string item in items) prexp.Regexs.Add(Parse(item.Substring(1, item.Length - 2)));
                    return prexp;
                }
                // Checked on the whole text, so "not a=1 and b=2" inverts everything after "not".
                if ((m = MHInvertRegex.TextRegex.Match(text)).Success)
                {
                    return new MHInvertRegex(Parse(m.Groups[1].Value));
                }
                if (items.Count() == 0) throw new Exception("表达式为空。");
                // A lone operand with no operator becomes an attribute getter for that name.
                if (items.Count() == 1)
                {
                    if (opers.Count() != 0) throw new Exception("操作数和运算符不对等。");
                    return new MHAttributeGetter(items[0]);
                }

                /* 是其它表达式 */
                return Parse(items, opers, flags, 0, items.Count());
            }
            catch (MHRegexException ex)
            {
                // Exceptions already wrapped by a nested Parse pass through, so they are wrapped
                // only once.
                throw ex;
            }
            catch (Exception ex)
            {
                throw new MHRegexException(text, ex);
            }

        }

        /// <summary>
        /// Builds a tree from operands start to start+count−1. The root is the operator with the
        /// highest priority number (comparisons 0, and 1, or 2, xor 3); on a tie the first one
        /// wins.
        /// </summary>
        public static MHRegex Parse(IList<string> items, IList<string> opers, IList<MHExpressionItemFlag> flags, int start, int count)
        {
            // Checks the lists as a whole, not just the requested range.
            if (items.Count() != opers.Count() + 1) throw new Exception("操作数和运算符不对等。");
            // A single operand is parsed again as text, so a parenthesised group token gets its
            // own parse.
            if (count == 1) return Parse(items[start]);
            string cur_oper = null;
            int cur_prio = -1;
            for (int i = start; i < start + count - 1; i++)
            {
                string tmp = opers[i];
                int priority = -1;
                switch (tmp)
                {
                    case "=":
                    case "==":
                    case "<>":
                    case ">=":
                    case "<=":
                    case ">":
                    case "<":
                        priority = 0;
                        break;
                    case "and":
                        priority = 1;
                        break;
                    case "or":
                        priority = 2;
                        break;
                    case "xor":
                        priority = 3;
                        break;
                    default:
                        throw new Exception(string.Format("非法的运算符{0}", tmp));
                }
                if (priority > cur_prio)
                {
                    cur_oper = tmp;
                    cur_prio = priority;
                }
            }
            switch (cur_oper)
            {
                case "=":
                case "==":
                case "<>":
                case ">=":
                case "<=":
                case ">":
                case "<":
                    MHAttributeOperation aopr = MHAttributeOperation.Eq;
                    switch (cur_oper)
                    {
                        case "=":
                        case "==":
                            aopr = MHAttributeOperation.Eq;
                            break;
                        case "<>":
                            aopr = MHAttributeOperation.Ne;
                            break;
                        case "<":
                            aopr = MHAttributeOperation.Lt;
                            break;
                        case ">":
                            aopr = MHAttributeOperation.Gt;
                            break;
                        case "<=":
                            aopr = MHAttributeOperation.Le;
                            break;
                        case ">=":
                            aopr = MHAttributeOperation.Ge;
                            break;
                    }
                    // A comparison is the root only when the range holds no logical operator, and
                    // it must have exactly two operands. The left one is the attribute name, and
                    // the right one is the value with its '@' flag.
                    if (count != 2) throw new Exception(string.Format("有且仅能对两个项进行({0})比较", cur_oper));
                    return new MHAttributeRegex(items[start], items[start + 1], flags[start + 1], aopr);
                case "and":
                case "or":
                case "xor":
                    MHLogicalOperation lopr = MHLogicalOperation.And;
                    switch (cur_oper)
                    {
                        case "and":
                            lopr = MHLogicalOperation.And;
                            break;
                        case "or":
                            lopr = MHLogicalOperation.Or;
                            break;
                        case "xor":
                            lopr = MHLogicalOperation.Xor;
                            break;
                    }
                    MHLogicalRegex lexp = new MHLogicalRegex(lopr);
                    int a = start;
                    for (int i = start; i < start + count - 1; i++)
                    {
                        // Splits the range at every occurrence of the root operator. For items x,
                        // 1, y, 2 with operators =, and, =, "and" sits at 1: operands 0..1 form
                        // x=1, and the rest from a = 2 with count 2 forms y=2.
                        if (opers[i].Equals(cur_oper))
                        {
                            lexp.Regexs.Add(Parse(items, opers, flags, a, i - a + 1));
                            a = i + 1;
                        }
                    }
                    lexp.Regexs.Add(Parse(items, opers, flags, a, start + count - a));
                    return lexp;
                default:
                    throw new Exception(string.Format("非法的运算符{0}", cur_oper));
            }
        }

        /// <summary>
        /// Hit tests one element. Find applies the matcher to a document's top-level elements or to
        /// an element's direct children, and returns null, one object, or a List when there are
        /// several.
        /// </summary>
        public abstract bool Hit(MHElement ele);
        public abstract object Find(MHDocument doc);
        public abstract object Find(MHElement ele);
    }

    /// <summary>
    /// Applies its steps in order. Each filtering step replaces the current set with the children
    /// of that set that Hit, so the first step already looks one level below the starting elements.
    /// A getter step ends the walk and returns that attribute from each current element.
    /// </summary>
    public class MHPathRegex : MHRegex
    {
        public static readonly Regex TextRegex = new Regex("^(\\([^\\)]+\\))(\\.(\\([^\\)]+\\)))+$");

        private List<MHRegex> regexs = new List<MHRegex>();
        public IList<MHRegex> Regexs { get { return regexs; } }
        public override bool Hit(MHElement ele)
        {
            // A path cannot act as a filter inside another matcher.
            return false;
        }
        public override object Find(MHDocument doc)
        {
            return Find(doc.Elements);
        }
        public override object Find(MHElement ele)
        {
            return Find(ele.Elements);
        }
        public object Find(IEnumerable<MHElement> eles)
        {
            List<MHElement> eles_now = eles.ToList();
            List<MHElement> eles_tmp = new List<MHElement>();
            foreach (MHRegex regexp in regexs)
            {
                if (regexp is MHAttributeGetter)
                {
                    MHAttributeGetter rxp = (MHAttributeGetter)regexp;
                    List<MHAttribute> results = new List<MHAttribute>();
                    foreach (MHElement ele in eles_now)
                    {
                        MHAttribute target = ele.GetAttribute(rxp.Name);
                        if (target != null) results.Add(target);
                    }
                    // The same result convention as Find: null when nothing was found, the single
                    // attribute when one was, otherwise the list.
                    if (results.Count() == 0) return null;
                    if (results.Count() == 1) return results[0];
                    return results;
                }
                else
                {
                    // The two lists swap roles after each step, so the old current list is cleared
                    // and reused as the next buffer. eles_now starts as a copy, so the caller's
                    // collection is never cleared.
                    List<MHElement> eles_swap = eles_now;
                    foreach (MHElement ele in eles_now)
                        foreach (MHElement child in ele.Elements)
                            if (regexp.Hit(child)) eles_tmp.Add(child);
                    eles_now = eles_tmp;
                    eles_tmp = eles_swap;
                    eles_now.Count();
                    eles_tmp.Clear();
                }
            }
            if (eles_now.Count() == 0) return null;
            if (eles_now.Count() == 1) return eles_now[0];
            return eles_now;
        }
    }

    public class MHLogicalRegex : MHRegex
    {
        public static readonly Regex TextRegex = new Regex(@"^([^\s]+)(\s+(and|or|xor)\s+([^\s]+))+$");

        private MHLogicalOperation operation;
        private List<MHRegex> regexs = new List<MHRegex>();
        public MHLogicalRegex(MHLogicalOperation _operation)
        {
            operation = _operation;
        }
        public IList<MHRegex> Regexs { get { return regexs; } }
        public MHLogicalOperation Operation { get { return operation; } }
        public override bool Hit(MHElement ele)
        {
            // And stops at the first miss, Or stops at the first hit, and Xor checks every operand
            // and is true when an odd number hit. With no operands, And gives true and the others
            // give false.
            bool result = false;
            switch (operation)
            {
                case MHLogicalOperation.And:
                    result = true;
                    foreach (MHRegex regexp in regexs)
                    {
                        result &= regexp.Hit(ele);
                        if (!result) return false;
                    }
                    break;
                case MHLogicalOperation.Or:
                    result = false;
                    foreach (MHRegex regexp in regexs)
                    {
                        result |= regexp.Hit(ele);
                        if (result) return true;
                    }
                    break;
                case MHLogicalOperation.Xor:
                    result = false;
                    foreach (MHRegex regexp in regexs)
                    {
                        result ^= regexp.Hit(ele);
                    }
                    break;
            }
            return result;
        }
        public override object Find(MHDocument doc)
        {
            return Find(doc.Elements);
        }
        public override object Find(MHElement ele)
        {
            return Find(ele.Elements);
        }
        public object Find(IEnumerable<MHElement> eles)
        {
            // Filters only the given level and does not descend into children.
            List<MHElement> results = eles.Where(_ele => Hit(_ele)).ToList();
            if (results.Count() == 0) return null;
            if (results.Count() == 1) return results[0];
            return results;
        }
    }

    public class MHInvertRegex : MHRegex
    {
        /// <summary>
        /// The keyword is matched in lower case and must be followed by whitespace.
        /// </summary>
        public static readonly Regex TextRegex = new Regex(@"^not\s+(.+)$");
        private MHRegex subregex;
        public MHInvertRegex(MHRegex _subregex)
        {
            subregex = _subregex;
        }
        public MHRegex SubRegex { get { return subregex; } }
        public override bool Hit(MHElement ele)
        {
            // Without a sub-matcher nothing matches, rather than everything.
            if (subregex == null) return false;
            return !subregex.Hit(ele);
        }
        public override object Find(MHDocument doc)
        {
            return Find(doc.Elements);
        }
        public override object Find(MHElement ele)
        {
            return Find(ele.Elements);
        }
        public object Find(IEnumerable<MHElement> eles)
        {
            List<MHElement> results = eles.Where(_ele => Hit(_ele)).ToList();
            if (results.Count() == 0) return null;
            if (results.Count() == 1) return results[0];
            return results;
        }
    }

    public class MHAttributeRegex : MHRegex
    {
        public static readonly Regex TextRegex = new Regex(@"^([^\s=<>]+)\s*(=|<>|>=|<=|>|<)\s*(.+)$");

        private string name;
        private string value;
        private MHExpressionItemFlag valueflag;
        private MHAttributeOperation operation;
        public MHAttributeRegex(string _name, string _value, MHExpressionItemFlag _valueflag, MHAttributeOperation _operation)
        {
            name = _name;
            value = _value;
            valueflag = _valueflag;
            operation = _operation;
        }
        public string Name { get { return name; } }
        public string Value { get { return value; } }
        public MHExpressionItemFlag ValueFlag { get { return valueflag; } }
        public MHAttributeOperation Operation { get { return operation; } }

        /// <summary>
        /// "$name" compares the tag name and "$value" compares the trimmed inner text; any other
        /// name compares the value of that attribute. When the attribute is missing, every
        /// operation returns false, including Ne.
        /// </summary>
        public override bool Hit(MHElement ele)
        {
            string targetvalue = string.Empty;
            switch (name)
            {
                case "$name":
                    targetvalue = ele.LocalName;
                    break;
                case "$value":
                    targetvalue = ele.Value;
                    break;
                default:
                    MHAttribute attr = ele.GetAttribute(name);
                    if (attr == null) return false;
                    targetvalue = attr.Value;
                    break;
            }
            double d0 = 0, d1 = 0;
            switch (operation)
            {
                case MHAttributeOperation.Eq:
                    if ((valueflag & MHExpressionItemFlag.TextRegular) != 0)
                    {
                        // The pattern is compiled on each call, and Match is unanchored, so @div
                        // matches any value that contains div.
                        Regex rexp = new Regex(value);
                        return rexp.Match(targetvalue).Success;
                    }
                    else return value.Equals(targetvalue);
                // Ne is plain string inequality; the '@' flag has no effect on it.
                case MHAttributeOperation.Ne: return !value.Equals(targetvalue);
                case MHAttributeOperation.Ge:
                case MHAttributeOperation.Le:
                case MHAttributeOperation.Gt:
                case MHAttributeOperation.Lt:
                    // Both sides must parse as double, using the current culture, or the
                    // comparison fails. width>=100 with width="120" gives true.
                    if (!double.TryParse(targetvalue, out d0)) return false;
                    if (!double.TryParse(value, out d1)) return false;
                    switch (operation)
                    {
                        case MHAttributeOperation.Lt: return d0 < d1;
                        case MHAttributeOperation.Gt: return d0 > d1;
                        case MHAttributeOperation.Le: return d0 <= d1;
                        case MHAttributeOperation.Ge: return d0 >= d1;
                    }
                    break;
            }
            return false;
        }
        public override object Find(MHDocument doc)
        {
            return Find(doc.Elements);
        }
        public override object Find(MHElement ele)
        {
            return Find(ele.Elements);
        }
        public object Find(IEnumerable<MHElement> eles)
        {
            List<MHElement> results = eles.Where(_ele => Hit(_ele)).ToList();
            if (results.Count() == 0) return null;
            if (results.Count() == 1) return results[0];
            return results;
        }
    }

    /// <summary>
    /// Names an attribute to read. MHPathRegex.Find uses its Name to collect that attribute from
    /// each current element, and Hit is false, so it never acts as a filter.
    /// </summary>
    public class MHAttributeGetter : MHRegex
    {
        private string name;
        public MHAttributeGetter(string _name)
        {
            name = _name;
        }
        public string Name { get { return name; } }
        public override bool Hit(MHElement ele){ return false; }
        public override object Find(MHDocument doc) { return Find(doc.Elements); }
        public override object Find(MHElement ele) { return Find(ele.Elements); }
        public object Find(IEnumerable<MHElement> eles) { 
            List<MHAttribute> results = new List<MHAttribute>();
            if (results.Count() == 0) return null;
            if (results.Count() == 1) return results[0];
            return results;
        }
    }
}
