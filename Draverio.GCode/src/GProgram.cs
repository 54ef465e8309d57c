using Draverio.Common;
using Draverio.Common.MotionControls.GCode;
using Draverio.GCode.Primaries;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Draverio.GCode
{
    /// <summary>
    /// A G-code program: its text parsed into a tree of GObject under a root GBlock, kept in step
    /// with the editor's changes. Heads and tails left without a partner are grammar errors.
    /// </summary>
    public class GProgram : IGProgram
    {
        private IProjectMC parent;
        private string name;
        private string filename;
        private IGObject root;
        private List<GGrammerError> grammers = new List<GGrammerError>();

        public GProgram(IProjectMC _parent)
        {
            this.parent = _parent;
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; this.IvProp("Name"); }
        }

        /// <summary>
        /// A program without a name takes its file's name.
        /// </summary>
        public string Filename
        {
            get { return this.filename; }
            set
            {
                this.filename = value;
                if (string.IsNullOrEmpty(this.name) && value != null) this.Name = Path.GetFileNameWithoutExtension(value);
                this.IvProp("Filename");
            }
        }

        public IGObject Root
        {
            get { return this.root; }
            set { this.root = value; this.IvProp("Root"); }
        }

        public void Load(string text)
        {
            char[] chars = (text ?? string.Empty).ToCharArray();
            GBlock block = new GBlock();
            foreach (IGObject obj in GObject.ParseList(chars, 0, chars.Length, 0)) block.Items.Add(obj);
            this.Rebuild(block, chars);
            this.Root = block;
        }

        /// <summary>
        /// Re-parses only the lines of the edit (GBlock.Change), then pairs the blocks again.
        /// </summary>
        public void IvChange(IList<char> text, int start, int count, int delta)
        {
            GBlock block = this.root as GBlock;
            if (block == null)
            {
                this.Load(new string(text.ToArray()));
                return;
            }
            block.Change(text, start, count, delta);
            this.Rebuild(block, text);
            this.IvProp("Root");
        }

        /// <summary>
        /// Pairs heads and tails at every level, lets the root span the whole text, and collects
        /// the grammar errors.
        /// </summary>
        private void Rebuild(GBlock block, IList<char> text)
        {
            Archive(block);
            Index(block);
            // A program that is one block as a whole takes that block's place when archived;
            // the root holds it again, so that it runs as the block it is.
            if (block.Head != null)
            {
                GBlock whole = new GBlock();
                foreach (IGObject item in block.Items) whole.Items.Add(item);
                whole.Archive();
                block.Items.Clear();
                block.Items.Add(whole);
            }
            block.Line = 0;
            block.Column = 0;
            block.TextOffset = 0;
            block.TextLength = text.Count;
            block.LineHeight = text.Count(c => c == '\n') + 1;
            this.grammers.Clear();
            this.FindGrammers(block);
        }

        /// <summary>
        /// Children first, so that a child block an edit has left unpaired is opened into this
        /// one. A pending shift is applied before, since pairing takes the children's positions.
        /// </summary>
        private static void Archive(GBlock block)
        {
            block.DownMove();
            foreach (IGObject item in block.Items)
            {
                if (item is GBlock) Archive((GBlock)item);
            }
            block.Archive();
        }

        /// <summary>
        /// Archives again from the top down, so that the blocks the pairing has just made find
        /// their else and elseif items.
        /// </summary>
        private static void Index(GBlock block)
        {
            block.Archive();
            foreach (IGObject item in block.Items)
            {
                if (item is GBlock) Index((GBlock)item);
            }
        }

        /// <summary>
        /// A head or tail that is not the end of a block, and an else or elseif that its if block
        /// did not take, is an unmatched pair.
        /// </summary>
        private void FindGrammers(IGBlock block)
        {
            for (int i = 0; i < block.Count; i++)
            {
                IGObject item = block[i];
                if (item is IGBlock) { this.FindGrammers((IGBlock)item); continue; }
                if (block.Head != null && (i == 0 || i == block.Count - 1)) continue;
                GO go = item as GO;
                if (go == null) continue;
                bool branch = go.E == Enum_GO.ElseIf || go.E == Enum_GO.Else;
                if (go.CanHead() || go.CanTail() || branch && !(block.Head?.E == Enum_GO.If && block.SpIndics.Contains(i)))
                {
                    GGrammerError err = new GGrammerError { E = Enum_GGrammerError.UnmatchedPair };
                    err.Load(go);
                    this.grammers.Add(err);
                }
            }
        }

        /// <summary>
        /// A grammar error at the position comes before the tree's own object.
        /// </summary>
        public IGObject GetObject(int textoffset)
        {
            return this.grammers.FirstOrDefault(g => g.Contains(textoffset)) ?? this.root?.GetObject(textoffset);
        }

        public T GetObject<T>(int textoffset) where T : IGObject
        {
            return this.root == null ? default : this.root.GetObject<T>(textoffset);
        }

        public IList<IGObject> GetFoldings()
        {
            List<IGObject> list = new List<IGObject>();
            this.root?.GetFoldings(list);
            return list;
        }

        public IList<IGObject> GetRelateds(IGObject obj, int start, int count)
        {
            List<IGObject> list = new List<IGObject>();
            this.root?.GetRelateds(list, obj, start, count);
            return list;
        }

        public IList<IGObject> GetErrors(int start, int count)
        {
            List<IGObject> list = new List<IGObject>();
            this.root?.GetErrors(list, start, count);
            foreach (GGrammerError err in this.grammers)
            {
                if (err.Intersect(start, count)) list.Add(err);
            }
            return list;
        }

        public IList<IGObject> GetWarnings(int start, int count)
        {
            return new List<IGObject>();
        }

        public IList<IGObject> GetInfos(int start, int count)
        {
            return new List<IGObject>();
        }

        public void Dispose()
        {
            this.root?.Dispose();
            this.root = null;
            this.grammers.Clear();
            this.parent = null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
