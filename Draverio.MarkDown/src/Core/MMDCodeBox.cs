using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// コードボックス: the lines between "```c" (or CODE_START) and "```" (or CODE_END).
    /// </summary>
    public class MMDCodeBox : MMDInline
    {
        /// <summary>
        /// One C token: a "//" comment to the line end, a string, a word, spaces, or any other
        /// character.
        /// </summary>
        public static readonly Regex Regex_Token = new Regex(@"(//.*$)|(""(?:\\.|[^""\\])*""?)|([A-Za-z_]\w*)|(\s+)|(.)", RegexOptions.Compiled);

        public static readonly HashSet<string> Keywords = new HashSet<string>
        {
            "auto", "break", "case", "char", "const", "continue", "default", "do", "double", "else",
            "enum", "extern", "float", "for", "goto", "if", "int", "long", "register", "return",
            "short", "signed", "sizeof", "static", "struct", "switch", "typedef", "union",
            "unsigned", "void", "volatile", "while", "bool", "true", "false",
        };

        public static Brush Background_LineNumber;
        public static Brush Background_Line0;
        public static Brush Background_Line1;
        public static Brush Foreground_Keyword;
        public static Brush Foreground_Comment;
        public static Brush Foreground_String;

        /// <summary>
        /// Creates the shared, frozen code box brushes once.
        /// </summary>
        public static void InitializeResources()
        {
            if (Background_LineNumber != null) return;
            Background_Line0 = _Frozen(Color.FromArgb(255, 248, 248, 248));
            Background_Line1 = _Frozen(Color.FromArgb(255, 240, 240, 240));
            Foreground_Keyword = _Frozen(Color.FromArgb(255, 0, 0, 255));
            Foreground_Comment = _Frozen(Color.FromArgb(255, 0, 128, 0));
            Foreground_String = _Frozen(Color.FromArgb(255, 163, 21, 21));
            Background_LineNumber = _Frozen(Color.FromArgb(255, 224, 224, 224));
        }

        private static Brush _Frozen(Color c)
        {
            var br = new SolidColorBrush(c);
            br.Freeze();
            return br;
        }

        public MMDCodeBox(MMDInline _parent) : base(_parent)
        {
            this.lines = new List<string>();
        }

        public IList<string> Lines { get { return lines; } }
        private List<string> lines;

        /// <summary>
        /// Hands one code line to callback word by word with its colour and weight (null brush:
        /// the default colour). linenum counts from 1.
        /// </summary>
        public virtual void RealTimePrinting(string line, int linenum, Action<string, Brush, FontWeight> callback)
        {
            InitializeResources();
            for (Match m = Regex_Token.Match(line ?? string.Empty); m.Success; m = m.NextMatch())
            {
                if (m.Groups[1].Success) callback(m.Value, Foreground_Comment, FontWeights.Normal);
                else if (m.Groups[2].Success) callback(m.Value, Foreground_String, FontWeights.Normal);
                else if (m.Groups[3].Success && Keywords.Contains(m.Value)) callback(m.Value, Foreground_Keyword, FontWeights.Bold);
                else callback(m.Value, null, FontWeights.Normal);
            }
        }

        internal override void BuildPlainText(StringBuilder sb)
        {
            sb.AppendLine("```c");
            foreach (var line in lines) sb.AppendLine(line);
            sb.Append("```");
        }
    }
}
