/*
 * Caches one GLTextDataLibInChar per distinct combination of a text's font family name, style,
 * weight, stretch, size and character, in a tree of dictionaries with one level per key. GetData
 * walks the tree from the family level down. At each level Get returns the existing child, or
 * creates, stores and returns a new one, so a second request with the same six keys yields the
 * same leaf object. Every node below the root keeps its Parent and its own key, so a leaf can
 * climb back to the full font description.
 */
using System.Collections.Generic;
using System.Windows;

namespace Draverio.GL.Shapes.Texts
{
    /// <summary>
    /// The cache of character outlines, by font family, style, weight, stretch, size and
    /// character; an outline is built once and shared by every text that uses it.
    /// </summary>
    public class GLTextDataLib
    {
        /// <summary>
        /// Keys use the default string comparer, which is ordinal and case-sensitive, so family
        /// names that differ only in case get separate branches.
        /// </summary>
        private readonly Dictionary<string, GLTextDataLibInFontFamily> children = new Dictionary<string, GLTextDataLibInFontFamily>();

        public GLTextDataLibInChar GetData(GLTextPoints text, char c)
        {
            // Get-or-add: on a miss the chained assignment both stores the new family node and
            // puts it in family, so the next line always has a node.
            if (!children.TryGetValue(text.FontFamilyName, out var family)) children[text.FontFamilyName] = family = new GLTextDataLibInFontFamily(text.FontFamilyName);
            // Each Get repeats the same get-or-add one level lower; weight and stretch are passed
            // as the ints FontOpenWeight and FontOpenStretch.
            return family.Get(text.FontStyle).Get(text.FontOpenWeight).Get(text.FontOpenStretch).Get(text.FontSize).Get(c);
        }
    }

    public class GLTextDataLibInFontFamily
    {
        private readonly Dictionary<FontStyle, GLTextDataLibInFontStyle> children = new Dictionary<FontStyle, GLTextDataLibInFontStyle>();

        internal GLTextDataLibInFontFamily(string familyname) { FamilyName = familyname; }

        public string FamilyName { get; }

        internal GLTextDataLibInFontStyle Get(FontStyle style)
        {
            if (!children.TryGetValue(style, out var child)) children[style] = child = new GLTextDataLibInFontStyle(this, style);
            return child;
        }
    }

    public class GLTextDataLibInFontStyle
    {
        private readonly Dictionary<int, GLTextDataLibInFontWeight> children = new Dictionary<int, GLTextDataLibInFontWeight>();

        internal GLTextDataLibInFontStyle(GLTextDataLibInFontFamily parent, FontStyle style) { Parent = parent; FontStyle = style; }

        public GLTextDataLibInFontFamily Parent { get; }

        public FontStyle FontStyle { get; }

        internal GLTextDataLibInFontWeight Get(int openweight)
        {
            if (!children.TryGetValue(openweight, out var child)) children[openweight] = child = new GLTextDataLibInFontWeight(this, openweight);
            return child;
        }
    }

    public class GLTextDataLibInFontWeight
    {
        private readonly Dictionary<int, GLTextDataLibInFontStretch> children = new Dictionary<int, GLTextDataLibInFontStretch>();

        internal GLTextDataLibInFontWeight(GLTextDataLibInFontStyle parent, int openweight) { Parent = parent; OpenWeight = openweight; }

        public GLTextDataLibInFontStyle Parent { get; }

        public int OpenWeight { get; }

        internal GLTextDataLibInFontStretch Get(int openstretch)
        {
            if (!children.TryGetValue(openstretch, out var child)) children[openstretch] = child = new GLTextDataLibInFontStretch(this, openstretch);
            return child;
        }
    }

    public class GLTextDataLibInFontStretch
    {
        /// <summary>
        /// Sizes are matched by exact double equality, so 12 and 12.0000001 build two separate size
        /// nodes, each with its own outlines.
        /// </summary>
        private readonly Dictionary<double, GLTextDataLibInFontSize> children = new Dictionary<double, GLTextDataLibInFontSize>();

        internal GLTextDataLibInFontStretch(GLTextDataLibInFontWeight parent, int openstretch) { Parent = parent; OpenStretch = openstretch; }

        public GLTextDataLibInFontWeight Parent { get; }

        public int OpenStretch { get; }

        internal GLTextDataLibInFontSize Get(double fontsize)
        {
            if (!children.TryGetValue(fontsize, out var child)) children[fontsize] = child = new GLTextDataLibInFontSize(this, fontsize);
            return child;
        }
    }

    public class GLTextDataLibInFontSize
    {
        private readonly Dictionary<char, GLTextDataLibInChar> children = new Dictionary<char, GLTextDataLibInChar>();

        internal GLTextDataLibInFontSize(GLTextDataLibInFontStretch parent, double fontsize) { Parent = parent; FontSize = fontsize; }

        public GLTextDataLibInFontStretch Parent { get; }

        public double FontSize { get; }

        internal GLTextDataLibInChar Get(char c)
        {
            // Leaf level: each character's GLTextDataLibInChar is built once here and then shared
            // by every later lookup with the same keys.
            if (!children.TryGetValue(c, out var child)) children[c] = child = new GLTextDataLibInChar(this, c);
            return child;
        }
    }
}
