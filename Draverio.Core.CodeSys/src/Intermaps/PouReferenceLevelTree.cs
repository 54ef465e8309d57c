/*
 * Builds and queries a tree that follows how program units nest through their declared variables.
 * The POU overload of Build makes a node for a unit and calls the variable overload for each of
 * its variables. That overload makes a node for the variable and, when the variable's type is a
 * block reached without any pointer converter, recurses into that block's variables in turn. Each
 * node keeps its variable, its block type, a count from array bounds and three memory entries that
 * are assigned later and announced through PropertyChanged. Nodes are found by index or by a
 * dot-separated path of child names.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Intermaps;
using Draverio.Common.Programs.CodeSys.Memories;
using Draverio.Common.Programs.CodeSys.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.CodeSys.Intermaps
{
    /// <summary>
    /// CodeSys程序引用层级树
    /// </summary>
    public class PouReferenceLevelTree
        : IPouReferenceLevelTree
        , IQList<IPouReferenceLevelTree>
    {
        #region Construct

        /// <summary>
        /// 构造程序
        /// </summary>
        /// <param name="_parent">父亲节点</param>
        /// <param name="_var">源变量</param>
        public static PouReferenceLevelTree Build(
            PouReferenceLevelTree _parent, ICsVar _var)
        {
            // The block type is followed only when no converter of the variable's type is a
            // pointer. FirstOrDefault yields the first pointer converter or null, and the is-test
            // is false for null, so a pointer anywhere in the chain makes refpou null and the node
            // a leaf.
            IPou refpou = !(_var.DataType
                .Converters.FirstOrDefault(_conv => _conv is ICsDataTypePointer) is ICsDataTypePointer) ?
            _var.DataType.Block : null;
            PouReferenceLevelTree tree = new PouReferenceLevelTree(
                _parent, _var.Name, refpou, _var);
            // Leaves, meaning pointers or types whose Block is null, keep RefCount 1 and get no
            // children.
            if (refpou == null)
            {
                return tree;
            }
            // Each array converter multiplies RefCount by its element count. For example, bounds
            // 0..9 give 10, and two converters 1..3 and 0..4 give 3 × 5 = 15. The count is per
            // node and is not multiplied by the parents' counts. Arrays of types without a block
            // have already returned above with RefCount 1.
            foreach (var conv in _var.DataType.Converters)
            {
                if (conv is ICsDataTypeArray)
                {
                    var array = (ICsDataTypeArray)conv;
                    tree.RefCount *= array.Max - array.Min + 1;
                }
            }
            // Children are built depth first in the order of the block's variables, so child
            // indices match that order.
            foreach (var item in refpou.Variables)
            {
                var subtree = PouReferenceLevelTree.Build(tree, item);
                tree.Children.Add(subtree);
            }
            return tree;
        }
        /// <summary>
        /// 构建程序
        /// </summary>
        /// <param name="_parent">父亲结点</param>
        /// <param name="_pou">自己的函数块</param>
        public static PouReferenceLevelTree Build(
            PouReferenceLevelTree _parent, IPou _pou)
        {
            // A root node has no source variable; its Pou is the unit itself and its name is the
            // unit's name.
            PouReferenceLevelTree tree = new PouReferenceLevelTree(
                _parent, _pou.Name, _pou);
            foreach (var item in _pou.Variables)
            {
                // build vars
                var subtree = PouReferenceLevelTree.Build(tree, item);
                tree.Children.Add(subtree);
            }
            return tree;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_parent">父亲结点</param>
        /// <param name="_name">自己的名字</param>
        /// <param name="_pou">自己的函数块</param>
        public PouReferenceLevelTree(
            PouReferenceLevelTree _parent, string _name, IPou _pou)
        {
            this.parent = _parent;
            this.name = _name;
            this.pou = _pou;
            this.variable = null;
            // Every node starts with RefCount 1, the neutral value for the multiplication in
            // Build.
            this.refcount = 1;
            this.children = new List<PouReferenceLevelTree>();
            return;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_parent">父亲结点</param>
        /// <param name="_name">自己的名字</param>
        /// <param name="_pou">自己的函数块</param>
        /// <param name="_variable">源变量</param>
        public PouReferenceLevelTree(
            PouReferenceLevelTree _parent, string _name, IPou _pou, ICsVar _variable)
        {
            this.parent = _parent;
            this.name = _name;
            this.pou = _pou;
            this.variable = _variable;
            this.refcount = 1;
            this.children = new List<PouReferenceLevelTree>();
            return;
        }

        #endregion

        #region Variables

        // 父亲结点
        private PouReferenceLevelTree parent;
        // 子结点
        private List<PouReferenceLevelTree> children;
        // 自己的名字
        private string name;
        // 源变量
        private ICsVar variable;
        // 类型函数块Type Pou
        private IPou pou;

        // 引用计数
        private int refcount;
        // 占用信息
        private ICsMemoryEntry memoryentry;
        // 数据保持区
        private ICsMemoryEntry retainentry;
        // 持久区
        private ICsMemoryEntry persistantentry;

        #endregion

        #region Public Objects

        /// <summary>
        /// 父亲结点
        /// </summary>
        public PouReferenceLevelTree Parent
        {
            get { return parent; }
        }
        IPouReferenceLevelTree IPouReferenceLevelTree.Parent
        {
            get { return this.Parent; }
        }
        /// <summary>
        /// 子结点列
        /// </summary>
        public IList<PouReferenceLevelTree> Children
        {
            get { return children; }
        }
        /// <summary>
        /// 结点名字
        /// </summary>
        public string Name
        {
            get { return name; }
        }
        /// <summary>
        /// 源变量
        /// </summary>
        public ICsVar Variable
        {
            get { return variable; }
        }
        /// <summary>
        /// 类型函数块
        /// </summary>
        public IPou Pou
        {
            get { return pou; }
        }
        /// <summary>
        /// 引用计数
        /// </summary>
        public int RefCount
        {
            get { return refcount; }
            // Settable so that Build can scale the count after the node is constructed.
            set { refcount = value; }
        }
        /// <summary>
        /// 变量的占用空间
        /// </summary>
        public ICsMemoryEntry MemoryEntry
        {
            get { return memoryentry; }
            set { _SetMemoryEntry(value); }
        }
        /// <summary>
        /// 变量的占用空间
        /// </summary>
        public ICsMemoryEntry RetainEntry
        {
            get { return retainentry; }
            set { _SetRetainEntry(value); }
        }
        /// <summary>
        /// 变量的占用空间
        /// </summary>
        public ICsMemoryEntry PersistantEntry
        {
            get { return persistantentry; }
            set { _SetPersistantEntry(value); }
        }
        /// <summary>
        /// 个数
        /// </summary>
        public int Count
        {
            get
            {
                // Counts direct children only, not the whole subtree.
                return children.Count();
            }
        }
        /// <summary>
        /// 获取内容
        /// </summary>
        public IPouReferenceLevelTree this[int id]
        {
            get
            {
                // Out-of-range indices give null instead of throwing.
                if (id < 0 || id >= Count)
                {
                    return null;
                }
                return children[id];
            }
        }
        /// <summary>
        /// 获取内容
        /// </summary>
        /// <param name="path">子变量路径</param>
        public IPouReferenceLevelTree this[string path]
        {
            get
            {
                // A null or empty path resolves to this node, and this is also where the path
                // recursion ends.
                if (string.IsNullOrEmpty(path))
                {
                    return this;
                }
                // first
                int n = path.IndexOf('.');
                string entryname = path; 
                if (n >= 0)
                {
                    entryname = path.SafeSub(0, n);
                    path = path.SafeSub(n + 1);
                }
                else
                {
                    path = string.Empty;
                }
                // Names are compared with string.Equals, which is ordinal and case-sensitive. If
                // two children share a name, the first one is taken.
                var child = children.FirstOrDefault(
                    _child => _child.Name.Equals(entryname));
                if (child == null)
                {
                    return null;
                }
                // Recursing with the remainder walks one level per segment, so "a.b.c" returns
                // null as soon as any segment has no matching child.
                return child[path];
            }
        }
        /// <summary>
        /// Walks the children in order.
        /// </summary>
        public IEnumerator<IPouReferenceLevelTree> GetEnumerator()
        {
            // Enumeration covers direct children only, in list order.
            return children.Cast<IPouReferenceLevelTree>().GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #region Setter and ...
        /// <summary>
        /// Each entry setter stores the value first and then raises PropertyChanged with the
        /// property's name, so handlers read the new value.
        /// </summary>
        protected void _SetMemoryEntry(ICsMemoryEntry value)
        {
            this.memoryentry = value;
            IvProp(nameof(MemoryEntry));
            return;
        }
        protected void _SetRetainEntry(ICsMemoryEntry value)
        {
            this.retainentry = value;
            IvProp(nameof(RetainEntry));
            return;
        }
        protected void _SetPersistantEntry(ICsMemoryEntry value)
        {
            this.persistantentry = value;
            IvProp(nameof(PersistantEntry));
            return;
        }
        #endregion
        #endregion
        #region -------- Entry Event Generator --------
        /// <summary>
        /// 属性触发
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler
            PropertyChanged;
        /// <summary>
        /// 引发属性触发
        /// </summary>
        protected void IvProp(string name)
        {
            // The event is raised only when a handler is attached, with this node as sender.
            if (PropertyChanged != null)
            {
                PropertyChanged(this,
                    new System.ComponentModel.PropertyChangedEventArgs(name));
            }
            return;
        }
        #endregion
    }
}
