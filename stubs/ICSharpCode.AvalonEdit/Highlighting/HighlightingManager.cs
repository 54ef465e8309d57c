// Stand-in for AvalonEdit's syntax highlighting (ICSharpCode.AvalonEdit.Highlighting), which no
// package registry here serves for WPF. A definition is read from .xshd (see Xshd/HighlightingLoader):
// named colours, and rule sets of keywords, rules and spans given as regular expressions. The
// manager holds the definitions by name, the editor's own ones (Resources/*.xshd) among them, and
// the colorizer colours each line through the text view's line transformers, carrying open
// multi-line spans from line to line. Own code, written from what the editor parts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>
    /// A highlighting definition, as HighlightingLoader reads it.
    /// </summary>
    public interface IHighlightingDefinition
    {
    }

    /// <summary>
    /// Finds definitions by name, for .xshd files that use another definition's colours or rule
    /// sets ("Definition/Name").
    /// </summary>
    public interface IHighlightingDefinitionReferenceResolver
    {
        IHighlightingDefinition GetDefinition(string name);
    }

    public class HighlightingManager : IHighlightingDefinitionReferenceResolver
    {
        private const string ResourcePrefix = "ICSharpCode.AvalonEdit.Highlighting.Resources.";
        private static readonly Lazy<HighlightingManager> instance = new Lazy<HighlightingManager>(CreateInstance);
        private readonly Dictionary<string, IHighlightingDefinition> definitions = new Dictionary<string, IHighlightingDefinition>();

        /// <summary>
        /// The manager the editors share; it starts with the definitions this assembly ships.
        /// </summary>
        public static HighlightingManager Instance => instance.Value;

        /// <summary>The definition registered under a name, or null.</summary>
        public IHighlightingDefinition GetDefinition(string name)
        {
            lock (this.definitions)
            {
                return name != null && this.definitions.TryGetValue(name, out IHighlightingDefinition d) ? d : null;
            }
        }

        /// <summary>
        /// Registers a definition under a name, replacing one of the same name. The file
        /// extensions are not looked up by anything here.
        /// </summary>
        public void RegisterHighlighting(string name, string[] extensions, IHighlightingDefinition highlighting)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (highlighting == null) throw new ArgumentNullException(nameof(highlighting));
            lock (this.definitions)
            {
                this.definitions[name] = highlighting;
            }
        }

        private static HighlightingManager CreateInstance()
        {
            var manager = new HighlightingManager();
            var assembly = typeof(HighlightingManager).Assembly;
            foreach (string resource in assembly.GetManifestResourceNames())
            {
                if (!resource.StartsWith(ResourcePrefix, StringComparison.Ordinal)) continue;
                using (Stream stream = assembly.GetManifestResourceStream(resource))
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    var definition = (HighlightingDefinition)HighlightingLoader.Load(reader, manager);
                    manager.RegisterHighlighting(definition.Name, null, definition);
                }
            }
            return manager;
        }
    }

    internal sealed class HighlightingColor
    {
        public Brush Foreground;
        public Brush Background;
        public FontWeight? FontWeight;
        public FontStyle? FontStyle;
        public bool Underline;

        public void ApplyTo(VisualLineElement element)
        {
            VisualLineElementTextRunProperties p = element.TextRunProperties;
            if (this.Foreground != null) p.SetForegroundBrush(this.Foreground);
            if (this.Background != null) p.SetBackgroundBrush(this.Background);
            if (this.FontWeight != null || this.FontStyle != null)
                p.SetTypeface(new Typeface(p.Typeface.FontFamily, this.FontStyle ?? p.Typeface.Style, this.FontWeight ?? p.Typeface.Weight, p.Typeface.Stretch));
            if (this.Underline) p.SetTextDecorations(TextDecorations.Underline);
        }
    }

    /// <summary>A keyword list, a rule, or the start of a span.</summary>
    internal sealed class HighlightingRule
    {
        public Regex Regex;
        public HighlightingColor Color;
        public HighlightingSpan Span;
    }

    internal sealed class HighlightingSpan
    {
        public Regex End;
        public HighlightingColor SpanColor;
        public HighlightingColor StartColor;
        public HighlightingColor EndColor;
        /// <summary>The rules inside the span; none when null.</summary>
        public HighlightingRuleSet RuleSet;
        public bool Multiline;
    }

    internal sealed class HighlightingRuleSet
    {
        public readonly List<HighlightingRule> Rules = new List<HighlightingRule>();
    }

    internal sealed class HighlightingDefinition : IHighlightingDefinition
    {
        public string Name { get; set; }
        public HighlightingRuleSet MainRuleSet = new HighlightingRuleSet();
        public readonly Dictionary<string, HighlightingColor> Colors = new Dictionary<string, HighlightingColor>();
        public readonly Dictionary<string, HighlightingRuleSet> RuleSets = new Dictionary<string, HighlightingRuleSet>();
    }

    /// <summary>
    /// Colours the document's lines by a definition. It keeps, for each line, the spans open at
    /// its start; the text view tells it of each change.
    /// </summary>
    internal sealed class HighlightingColorizer : DocumentColorizingTransformer
    {
        private readonly HighlightingDefinition definition;
        private readonly TextDocument document;
        // starts[i]: the spans open at the start of line i + 1.
        private readonly List<SpanState> starts = new List<SpanState> { null };

        public HighlightingColorizer(IHighlightingDefinition definition, TextDocument document)
        {
            this.definition = definition as HighlightingDefinition;
            this.document = document;
        }

        /// <summary>The spans open at a line's start stay known only for the lines before the change.</summary>
        public void OnDocumentChanged(DocumentChangeEventArgs e)
        {
            int line = this.document.GetLineByOffset(e.Offset).LineNumber;
            if (this.starts.Count > line) this.starts.RemoveRange(line, this.starts.Count - line);
        }

        protected override void ColorizeLine(DocumentLine line)
        {
            if (this.definition == null) return;
            SpanState end = this.Highlight(this.document.GetText(line.Offset, line.Length), this.StateAt(line.LineNumber), (start, length, color) =>
            {
                if (color != null && length > 0)
                    this.ChangeLinePart(line.Offset + start, line.Offset + start + length, color.ApplyTo);
            });
            if (this.starts.Count == line.LineNumber) this.starts.Add(end);
        }

        private SpanState StateAt(int lineNumber)
        {
            while (this.starts.Count < lineNumber)
            {
                DocumentLine line = this.document.GetLineByNumber(this.starts.Count);
                this.starts.Add(this.Highlight(this.document.GetText(line.Offset, line.Length), this.starts[this.starts.Count - 1], null));
            }
            return this.starts[lineNumber - 1];
        }

        /// <summary>
        /// Runs the rules over one line from the spans open at its start. paint (when given)
        /// receives each coloured range; the result is the spans still open at the line's end.
        /// At each step the earliest match wins: the end of the open span, or a rule of its rule
        /// set (the first listed on a tie).
        /// </summary>
        private SpanState Highlight(string text, SpanState state, Action<int, int, HighlightingColor> paint)
        {
            paint = paint ?? ((s, l, c) => { });
            int pos = 0;
            while (true)
            {
                HighlightingColor current = ColorOf(state);
                HighlightingRuleSet rules = state == null ? this.definition.MainRuleSet : state.Span.RuleSet;
                Match best = null;
                HighlightingRule bestRule = null;
                if (state?.Span.End != null)
                {
                    Match m = state.Span.End.Match(text, pos);
                    if (m.Success) best = m;
                }
                if (rules != null)
                {
                    foreach (HighlightingRule rule in rules.Rules)
                    {
                        Match m = rule.Regex.Match(text, pos);
                        if (m.Success && (best == null || m.Index < best.Index))
                        {
                            best = m;
                            bestRule = rule;
                        }
                    }
                }
                if (best == null)
                {
                    paint(pos, text.Length - pos, current);
                    break;
                }
                paint(pos, best.Index - pos, current);
                if (bestRule == null)
                {
                    paint(best.Index, best.Length, state.Span.EndColor ?? current);
                    state = state.Parent;
                }
                else if (bestRule.Span != null)
                {
                    state = new SpanState(bestRule.Span, state);
                    paint(best.Index, best.Length, bestRule.Span.StartColor ?? ColorOf(state));
                }
                else
                {
                    paint(best.Index, best.Length, current);
                    paint(best.Index, best.Length, bestRule.Color);
                }
                pos = best.Index + best.Length;
                if (best.Length == 0 && bestRule != null)
                {
                    // An empty match that opened nothing: step over one character.
                    if (pos >= text.Length) break;
                    paint(pos, 1, ColorOf(state));
                    pos++;
                }
            }
            while (state != null && !state.Span.Multiline) state = state.Parent;
            return state;
        }

        /// <summary>The colour of the innermost open span that has one.</summary>
        private static HighlightingColor ColorOf(SpanState state)
        {
            for (; state != null; state = state.Parent)
                if (state.Span.SpanColor != null) return state.Span.SpanColor;
            return null;
        }

        private sealed class SpanState
        {
            public SpanState(HighlightingSpan span, SpanState parent)
            {
                this.Span = span;
                this.Parent = parent;
            }

            public readonly HighlightingSpan Span;
            public readonly SpanState Parent;
        }
    }
}
