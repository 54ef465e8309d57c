/*
 * Represents one file or folder in a line-count tree and supplies its label to the tree view. Each
 * file starts with one pending unknown and a count of zero; the unknown is added to every ancestor
 * on construction, and setting the count later pushes the line difference and the removal of the
 * unknown up the same parent chain. A folder therefore holds the sum of its counted files plus how
 * many are still pending. Counters change silently, so callers raise PropertyChanged for Header
 * through IvProp to refresh the view. All drag, drop, selection and command members are inert.
 */
using Draverio.Common.UI.TreeViews;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Test.CodeStatics
{
    public class CodeStaticsFile : IMTreeCoreDataWithView
    {
        private CodeStaticsFile parent;
        private string filename;
        /// <summary>
        /// For a file, its own count once set; for a folder, the sum of the counts pushed up from
        /// the files below it.
        /// </summary>
        private int linenumber;
        /// <summary>
        /// Number of files at or below this node whose count is still unknown; a file is 1 until
        /// counted, then 0.
        /// </summary>
        private int unknowncount;
        private bool isfile;
        private MTreeCore tree;
        public CodeStaticsFile(CodeStaticsFile _parent, string _filename, bool _isfile)
        {
            this.parent = _parent;
            this.filename = _filename;
            this.isfile = _isfile;
            this.linenumber = 0;
            this.unknowncount = isfile ? 1 : 0;
            // A new file adds its pending unknown to every ancestor, so a folder with three new
            // files shows an unknown count of 3 until they are counted.
            if (isfile)
            {
                this.parent?._RaiseUnknownCount(1);
            }
            // Child nodes register themselves in the parent's tree node and start collapsed, which
            // requires the parent's Tree to be set already.
            if (_parent != null)
            {
                this.tree = _parent.Tree.Add(this);
                this.tree.IsExpand = false;
            }
        }
        /// <summary>
        /// Root constructor: binds the node to an existing tree node instead of adding a child, and
        /// has no parent to update.
        /// </summary>
        public CodeStaticsFile(MTreeCore _tree, string _filename, bool _isfile)
        {
            this.parent = null;
            this.filename = _filename;
            this.isfile = _isfile;
            this.linenumber = 0;
            this.unknowncount = isfile ? 1 : 0;
            this.tree = _tree;
            this.tree.Data = this;
        }
        public CodeStaticsFile Parent
        {
            get
            {
                return this.parent;
            }
        }
        public string Filename
        {
            get
            {
                return this.filename;
            }
        }
        public int LineNumber
        {
            get
            {
                return this.linenumber;
            }
            set
            {
                _SetLineNumber(value);
            }
        }
        public int UnknownCount
        {
            get
            {
                return this.unknowncount;
            }
        }
        public bool IsFile
        {
            get
            {
                return this.isfile;
            }
        }
        public MTreeCore Tree
        {
            get
            {
                return tree;
            }
            set
            {
                tree = value;
            }
        }
        MTreeCore IMTreeCoreDataWithView.View
        {
            get
            {
                return Tree;
            }
            set
            {
                Tree = value;
            }
        }
        /// <summary>
        /// The label is the file name plus the count: :n when nothing below is pending, :n+ for a
        /// folder with files still pending, and :??? for a file not yet counted. For example, a
        /// folder holding one counted file of 10 lines and one pending file shows name:10+.
        /// </summary>
        public object Header
        {
            get
            {
                string f1 = Path.GetFileName(filename);
                string f2 = ":???";
                if (unknowncount == 0)
                {
                    f2 = string.Format(":{0}", linenumber);
                }
                else if (!isfile)
                {
                    f2 = string.Format(":{0}+", linenumber);
                }
                return f1 + f2;
            }
        }
        public ImageSource Icon
        {
            get
            {
                return null;
            }
        }
        public object ToolTip
        {
            get
            {
                return null;
            }
        }
        public object ToolTipPreview
        {
            get
            {
                return null;
            }
        }
        public bool CanSelectWith(IMTreeCoreData that)
        {
            return false;
        }
        public bool CanDrag()
        {
            return false;
        }
        public bool CanDrop(string filename)
        {
            return false;
        }
        public bool CanDrop(IMTreeCoreData that)
        {
            return false;
        }
        public bool CanDropRange(IEnumerable<IMTreeCoreData> thats)
        {
            return false;
        }
        public bool CanContextMenu()
        {
            return false;
        }
        public void Drop(string filename)
        {
            return;
        }
        public void Drop(IMTreeCoreData that)
        {
            return;
        }
        public void DropRange(IEnumerable<IMTreeCoreData> thats)
        {
            return;
        }
        public IList<ICommand> GetCommands()
        {
            return new ICommand[0];
        }
        public void IvSelect()
        {
            return;
        }
        public void IvDoubleClick()
        {
            return;
        }
        public void IvKeyEnter()
        {
            return;
        }
        public void IvRename(string newname)
        {
            return;
        }
        int IComparable<IMTreeCoreData>.CompareTo(IMTreeCoreData other)
        {
            return -1;
        }
        /// <summary>
        /// The recursion walks up to the root, so every ancestor gets the same delta.
        /// </summary>
        protected void _RaiseUnknownCount(int delta)
        {
            this.unknowncount = this.unknowncount + delta;
            this.parent?._RaiseUnknownCount(delta);
        }
        protected void _RaiseLineNumber(int delta)
        {
            this.linenumber = this.linenumber + delta;
            this.parent?._RaiseLineNumber(delta);
        }
        /// <summary>
        /// Only files take a count; setting it on a folder is ignored. The difference from the
        /// previous value is pushed up, so setting 10 and then 12 adds 10 and then 2 to every
        /// ancestor, and the unknown is removed only once because the second set subtracts zero.
        /// </summary>
        protected void _SetLineNumber(int value)
        {
            if (isfile)
            {
                this.parent?._RaiseLineNumber(value - this.linenumber);
                this.parent?._RaiseUnknownCount(- this.unknowncount);
                this.linenumber = value;
                this.unknowncount = 0;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Lets code outside the class, such as the counting loop, tell the view that counts have
        /// changed.
        /// </summary>
        internal void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
