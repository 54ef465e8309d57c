/*
 * Builds a character trie in which each node stores the full prefix it stands for, plus an
 * optional payload in Obj or Format. Set inserts a word and attaches the payload to its end node,
 * and the string indexer walks an existing path. When a word is inserted at the root, each of its
 * suffixes is inserted as well, and each suffix's end node is linked through Previous to the end
 * node of the suffix one character shorter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draverio.Common.Collection;

namespace Draverio.Core.Programs.FuncBlocks.Trees
{
    public class WordTree : IDisposable
    {
        private WordTree parent;
        private String text;
        /// <summary>
        /// For a child this is the character on the edge from its parent; the root's empty text
        /// gives the default char. The char indexer matches on it.
        /// </summary>
        private char lastchar;
        private Object obj;
        private List<WordTree> children;
        private WordTree previous;

        public WordTree() : this(null, String.Empty) { }
        protected WordTree(WordTree _parent, String _text)
        {
            this.parent = _parent;
            this.text = _text;
            this.lastchar = text.LastOrDefault();
            this.obj = null;
            this.children = new List<WordTree>();
        }

        /// <summary>
        /// Disposes and clears the children before dropping every reference.
        /// </summary>
        public void Dispose()
        {
            children?.Dispose();
            children?.Clear();
            parent = null;
            text = null;
            obj = null;
            children = null;
            previous = null;
        }

        public override string ToString()
        {
            return string.Format("WordTree:{0}", text);
        }

        public WordTree Parent
        {
            get { return parent; }
            set { this.parent = value; }
        }
        public String Text
        {
            get { return text; }
            set { this.text = value; }
        }
        public char LastChar
        {
            get { return lastchar; }
            set { this.lastchar = value; }
        }
        public Object Obj
        {
            get { return obj; }
            set { this.obj = value; }
        }
        public IList<WordTree> Children
        {
            get { return children; }
        }
        public WordTree Previous
        {
            get { return previous; }
            protected set { this.previous = value; }
        }
        public CodeTreeFormat Format
        {
            get { return Obj is CodeTreeFormat ? (CodeTreeFormat)Obj : null; }
            set { this.Obj = value; }
        }

        /// <summary>
        /// Returns the first child whose edge character is c, or null.
        /// </summary>
        public WordTree this[char c]
        {
            get { return children?.FirstOrDefault(child => child.LastChar == c); }
        }
        public WordTree this[String s]
        {
            get { return _Get(s, 0); }
        }

        public WordTree Set(String s, Object _obj)
        {
            return _Set(s, 0, _obj);
        }

        /// <summary>
        /// Null or empty strings give null rather than this node; otherwise one child is followed
        /// per character from position i, and null is returned as soon as one is missing.
        /// </summary>
        public WordTree _Get(String s, int i)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            if (i >= s.Length)
                return this;
            return this[s[i]]?._Get(s, i + 1);
        }
        /// <summary>
        /// Creates missing children along s from position i and returns the node for all of s.
        /// Example at the root with "abc": nodes a, ab and abc are made, then the root inserts "bc"
        /// and "c". c.Previous is the root, bc.Previous is c and abc.Previous is bc; interior nodes
        /// such as "a" get no link from this call.
        /// </summary>
        public WordTree _Create(String s, int i)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            if (i >= s.Length)
                return this;
            var c = s[i];
            var child = this[c];
            if (child == null)
            {
                child = new WordTree(this, text + c);
                children.Add(child);
            }
            child = child._Create(s, i + 1);

            WordTree top = null;
            // Only the root inserts the remaining suffix, so suffixes are added once per word
            // rather than at every level.
            if (this.parent == null)
            {
                top = _Create(s, i + 1);
                child.Previous = top;
            }
            return child;
        }
        /// <summary>
        /// Null or empty s sets nothing and returns null; an existing end node has its payload
        /// replaced.
        /// </summary>
        protected WordTree _Set(String s, int i, Object _obj)
        {
            var child = _Create(s, i);
            if (child != null)
                child.Obj = _obj;
            return child;
        }
    }
}
