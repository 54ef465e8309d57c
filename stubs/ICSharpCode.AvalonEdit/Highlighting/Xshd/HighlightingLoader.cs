// Stand-in for AvalonEdit's .xshd reader (ICSharpCode.AvalonEdit.Highlighting.Xshd), which no
// package registry here serves for WPF. It reads the XML syntax definition format
// (SyntaxDefinition with Color, RuleSet, Keywords/Word, Rule and Span with begin/end, Begin/End,
// multiline, ruleSet or a nested RuleSet). Own code, written from what the editor parts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    public static class HighlightingLoader
    {
        /// <summary>
        /// Reads a definition; resolver finds the definitions that "Definition/Name" references
        /// name.
        /// </summary>
        public static IHighlightingDefinition Load(XmlReader reader, IHighlightingDefinitionReferenceResolver resolver)
        {
            // Unlike AvalonEdit's loader, which checks the file against its schema and also reads
            // the older version-1 format, this stub parses any XML and reads only the elements
            // that the code below looks for.
            XElement root = XDocument.Load(reader).Root;
            var definition = new HighlightingDefinition { Name = (string)root.Attribute("name") };
            foreach (XElement color in Children(root, "Color"))
                definition.Colors[(string)color.Attribute("name")] = ReadColor(color, null);
            foreach (XElement set in Children(root, "RuleSet"))
            {
                string name = (string)set.Attribute("name");
                if (name == null) definition.MainRuleSet = new HighlightingRuleSet();
                else definition.RuleSets[name] = new HighlightingRuleSet();
            }
            foreach (XElement set in Children(root, "RuleSet"))
            {
                string name = (string)set.Attribute("name");
                ReadRuleSet(set, name == null ? definition.MainRuleSet : definition.RuleSets[name], definition, resolver);
            }
            return definition;
        }

        private static IEnumerable<XElement> Children(XElement element, string name)
        {
            return element.Elements().Where(e => e.Name.LocalName == name);
        }

        private static void ReadRuleSet(XElement element, HighlightingRuleSet set, HighlightingDefinition definition, IHighlightingDefinitionReferenceResolver resolver)
        {
            RegexOptions options = RegexOptions.CultureInvariant | ((string)element.Attribute("ignoreCase") == "true" ? RegexOptions.IgnoreCase : RegexOptions.None);
            foreach (XElement item in element.Elements())
            {
                // Elements other than Keywords, Rule and Span, such as Import or Property, are
                // skipped here without an error, whereas AvalonEdit reads them.
                switch (item.Name.LocalName)
                {
                    case "Keywords":
                        string words = string.Join("|", Children(item, "Word").Select(w => w.Value.Trim()).Where(w => w.Length > 0)
                            .OrderByDescending(w => w.Length).Select(w => (IsWordChar(w[0]) ? @"\b" : "") + Regex.Escape(w) + (IsWordChar(w[w.Length - 1]) ? @"\b" : "")));
                        if (words.Length > 0)
                            set.Rules.Add(new HighlightingRule { Regex = new Regex("(?>" + words + ")", options), Color = Color(item, definition, resolver) });
                        break;
                    case "Rule":
                        set.Rules.Add(new HighlightingRule { Regex = new Regex(item.Value.Trim(), options), Color = Color(item, definition, resolver) });
                        break;
                    case "Span":
                        XElement begin = Children(item, "Begin").FirstOrDefault();
                        XElement end = Children(item, "End").FirstOrDefault();
                        string endPattern = (string)item.Attribute("end") ?? end?.Value.Trim();
                        var span = new HighlightingSpan
                        {
                            End = endPattern == null ? null : new Regex(endPattern, options),
                            SpanColor = Color(item, definition, resolver),
                            StartColor = begin == null ? null : Color(begin, definition, resolver),
                            EndColor = end == null ? null : Color(end, definition, resolver),
                            Multiline = (string)item.Attribute("multiline") == "true",
                        };
                        string ruleSet = (string)item.Attribute("ruleSet");
                        XElement inner = Children(item, "RuleSet").FirstOrDefault();
                        if (ruleSet != null)
                        {
                            span.RuleSet = Resolve(ruleSet, definition, resolver, d => d.RuleSets);
                        }
                        else if (inner != null)
                        {
                            span.RuleSet = new HighlightingRuleSet();
                            ReadRuleSet(inner, span.RuleSet, definition, resolver);
                        }
                        set.Rules.Add(new HighlightingRule { Regex = new Regex((string)item.Attribute("begin") ?? begin.Value.Trim(), options), Span = span });
                        break;
                }
            }
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }

        /// <summary>The colour an element names (color="Name") with its own attributes over it, or null.</summary>
        private static HighlightingColor Color(XElement element, HighlightingDefinition definition, IHighlightingDefinitionReferenceResolver resolver)
        {
            string name = (string)element.Attribute("color");
            HighlightingColor named = name == null ? null : Resolve(name, definition, resolver, d => d.Colors);
            bool own = new[] { "foreground", "background", "fontWeight", "fontStyle", "underline" }.Any(a => element.Attribute(a) != null);
            return own ? ReadColor(element, named) : named;
        }

        private static HighlightingColor ReadColor(XElement element, HighlightingColor basis)
        {
            var color = new HighlightingColor();
            if (basis != null)
            {
                color.Foreground = basis.Foreground;
                color.Background = basis.Background;
                color.FontWeight = basis.FontWeight;
                color.FontStyle = basis.FontStyle;
                color.Underline = basis.Underline;
            }
            string value;
            if ((value = (string)element.Attribute("foreground")) != null) color.Foreground = Brush(value);
            if ((value = (string)element.Attribute("background")) != null) color.Background = Brush(value);
            if ((value = (string)element.Attribute("fontWeight")) != null) color.FontWeight = (FontWeight)new FontWeightConverter().ConvertFromInvariantString(value);
            if ((value = (string)element.Attribute("fontStyle")) != null) color.FontStyle = (FontStyle)new FontStyleConverter().ConvertFromInvariantString(value);
            if ((value = (string)element.Attribute("underline")) != null) color.Underline = value == "true";
            return color;
        }

        private static Brush Brush(string value)
        {
            var brush = (Brush)new BrushConverter().ConvertFromInvariantString(value);
            brush.Freeze();
            return brush;
        }

        /// <summary>Looks a name up in this definition, or "Definition/Name" in another one.</summary>
        private static T Resolve<T>(string name, HighlightingDefinition definition, IHighlightingDefinitionReferenceResolver resolver,
            Func<HighlightingDefinition, Dictionary<string, T>> table) where T : class
        {
            int slash = name.LastIndexOf('/');
            if (slash >= 0)
            {
                definition = resolver?.GetDefinition(name.Substring(0, slash)) as HighlightingDefinition;
                name = name.Substring(slash + 1);
            }
            if (definition != null && table(definition).TryGetValue(name, out T found)) return found;
            // An unresolved colour or rule-set name gives an XmlException in this stub, where
            // AvalonEdit reports a HighlightingDefinitionInvalidException.
            throw new XmlException("The highlighting definition has no " + typeof(T).Name + " named '" + name + "'.");
        }
    }
}
