/*
 * Models a toolbar layout as a tree of nodes, each with a kind E. A tree is either created as an
 * empty Root or built recursively from an XML element. Name, Command, View and IsShowName raise
 * PropertyChanged when set. The insert helpers choose a child's kind from the parent's kind.
 * Insertions and removals raise Changed on the parent node and then on every ancestor.
 */
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.UI;
using System.Xml.Linq;

namespace Draverio.Dialogs.Configs.Demos.ToolBars
{
    public class MToolBarTree : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Set only in the constructors; Remove(MToolBarTree) relies on it to find the owning node.
        /// </summary>
        private MToolBarTree parent;

        private List<MToolBarTree> children;

        private Enum_MToolBarTree e;

        private Common.Langs.LangText name;

        private System.Windows.Input.ICommand command;

        private object view;

        private bool isshowname;

        public MToolBarTree()
            : this(null, Enum_MToolBarTree.Root)
        {

        }

        public MToolBarTree(XElement _xe)
            : this(null, _xe)
        {
        }

        private MToolBarTree(MToolBarTree _parent, Enum_MToolBarTree _e)
        {
            this.parent = _parent;
            this.children = new List<MToolBarTree>();
            this.e = _e;
            this.name = null;
            this.command = null;
            this.view = null;
            this.isshowname = false;
        }

        private MToolBarTree(MToolBarTree _parent, XElement _xe)
        {
            this.parent = _parent;
            this.children = new List<MToolBarTree>();
            // A missing or unknown E attribute leaves e at the enum's default value, because
            // TryParse assigns default on failure.
            System.Enum.TryParse(_xe.Attribute("E")?.Value, out this.e);
            // A missing attribute passes null as the key. IsShowName stays false, so a loaded name
            // is hidden until it is enabled.
            this.name = App.LS[_xe.Attribute("Name")?.Value];
            this.command = App.CS[_xe.Attribute("Command")?.Value];
            this.view = null;
            // Child elements become child nodes in document order, each with this node as parent.
            // No Changed event is raised while loading.
            foreach (XElement v in _xe.Elements())
            {
                MToolBarTree tree = new MToolBarTree(this, v);
                this.children.Add(tree);
            }
        }

        public MToolBarTree Parent
        {
            get { return this.parent; }
        }

        public IList<MToolBarTree> Children
        {
            get { return this.children; }
        }

        public Enum_MToolBarTree E
        {
            get { return this.e; }
        }

        /// <summary>
        /// The getter returns the computed _GetName result, not the stored field.
        /// </summary>
        public Common.Langs.LangText Name
        {
            get { return _GetName(); }
            set
            {
                this.name = value;
                IvProp("Name");
            }
        }

        public System.Windows.Input.ICommand Command
        {
            get { return this.command; }
            set
            {
                this.command = value;
                IvProp("Command");
            }
        }

        public object View
        {
            get { return this.view; }
            set
            {
                this.view = value;
                IvProp("View");
            }
        }

        /// <summary>
        /// Also raises Name, because visibility changes what Name returns.
        /// </summary>
        public bool IsShowName
        {
            get { return this.isshowname; }
            set
            {
                this.isshowname = value;
                IvProp("IsShowName");
                IvProp("Name");
            }
        }

        /// <summary>
        /// Returns null while names are hidden. An explicit name wins; otherwise the text comes
        /// from the command, used directly when it is an IMCommand or looked up through
        /// MCommand.Get otherwise.
        /// </summary>
        protected Common.Langs.LangText _GetName()
        {
            if (!this.isshowname)
                return null;
            if (this.name != null)
                return this.name;
            Common.UI.IMCommand cmd = null;
            if (this.Command is Common.UI.IMCommand)
                cmd = (Common.UI.IMCommand)this.Command;
            else if (this.Command != null)
                cmd = Common.UI.MCommand.Get(this.Command);
            if (cmd == null)
                return null;
            return cmd.LangText;
        }

        /// <summary>
        /// A Root gets Group children, and any other node gets ContextMenu children.
        /// </summary>
        private Enum_MToolBarTree E2G()
        {
            if (this.e == Enum_MToolBarTree.Root)
                return Enum_MToolBarTree.Group;
            return Enum_MToolBarTree.ContextMenu;
        }

        /// <summary>
        /// Root and Group nodes get One children, and every other kind gets ContextMenu.
        /// </summary>
        private Enum_MToolBarTree E2O()
        {
            if (this.e == Enum_MToolBarTree.Root ||
                this.e == Enum_MToolBarTree.Group)
                return Enum_MToolBarTree.One;
            else if (this.e == Enum_MToolBarTree.One ||
                this.e == Enum_MToolBarTree.ContextMenu)
                return Enum_MToolBarTree.ContextMenu;
            return Enum_MToolBarTree.ContextMenu;
        }

        /// <summary>
        /// Changed is raised after the node is in Children. An index outside 0..Count throws from
        /// List.Insert.
        /// </summary>
        private MToolBarTree Insert(int index, Enum_MToolBarTree _e)
        {
            MToolBarTree tree = new MToolBarTree(this, _e);
            this.children.Insert(index, tree);
            IvChanged(tree, Enum_MTreeBarTreeChangedEvent.Insert);
            return tree;
        }

        public MToolBarTree InsertG(int index) { return Insert(index, E2G()); }

        public MToolBarTree InsertO(int index) { return Insert(index, E2O()); }

        public MToolBarTree AddG() { return InsertG(children.Count); }
        
        public MToolBarTree AddO() { return InsertO(children.Count); }

        /// <summary>
        /// An out-of-range index is ignored. Changed is raised before removal, so handlers still
        /// see the node in Children.
        /// </summary>
        public void Remove(int index)
        {
            if (index < 0 ||
                index >= children.Count())
                return;
            MToolBarTree tree = this.children[index];
            IvChanged(tree, Enum_MTreeBarTreeChangedEvent.Remove);
            this.children.RemoveAt(index);
        }

        /// <summary>
        /// A tree owned by another node is forwarded to that parent, and a parentless tree is
        /// ignored.
        /// </summary>
        public void Remove(MToolBarTree tree)
        {
            if (tree == null)
                return;
            if (this != tree.Parent)
            {
                tree.Parent?.Remove(tree);
                return;
            }

            IvChanged(tree, Enum_MTreeBarTreeChangedEvent.Remove);
            this.children.Remove(tree);
            return;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public event MToolBarTreeChangedEventHandler Changed;

        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Raised on this node and then recursively on each ancestor with the same tree and action,
        /// so a subscriber on the root sees changes anywhere below it.
        /// </summary>
        protected void IvChanged(MToolBarTree tree, Enum_MTreeBarTreeChangedEvent action)
        {
            this.Changed?.Invoke(this, new MToolBarTreeChangedEventArgs(action, tree));
            parent?.IvChanged(tree, action);
        }
    }

    public class MToolBarTreeChangedEventArgs
    {
        private Enum_MTreeBarTreeChangedEvent e;
        private MToolBarTree tree;

        public MToolBarTreeChangedEventArgs(Enum_MTreeBarTreeChangedEvent _e, MToolBarTree _tree)
        {
            this.e = _e;
            this.tree = _tree;
        }

        public Enum_MTreeBarTreeChangedEvent E
        { get { return this.e; } }

        public MToolBarTree Tree
        { get { return this.tree; } }
    }
}
