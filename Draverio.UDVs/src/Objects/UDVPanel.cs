/*
 * Keeps an ordered list of child objects, each placed by its own Rect, and keeps every child's
 * Parent and a change event in step with each insert, removal or reset. Subclasses extend the copy
 * and file paths and use the hooks for per-child data: CreateReplace for replacement records, and
 * SaveAttached and LoadAttached for data written on the child's element. Instance, resource and
 * dispose calls are passed down to all children, and Counter, Save and Load recurse through them.
 * The replacement collection is built lazily from the current child order and is discarded
 * whenever that order changes. A replacement record pairs a child with its old and new index, and
 * the listener class re-raises change events it receives.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// 面板：按各自的 Rect 放置子对象（画布），也是其他布局面板的基类。
    /// </summary>
    public class UDVPanel : UDVObject, IUDVPanel
    {
        /// <summary>
        /// Insert, Remove and Clear keep Parent, the replacement cache and CollectionChanged in
        /// step with this list.
        /// </summary>
        protected List<UDVObject> children = new List<UDVObject>();
        private bool combined;
        private int borderthickness;
        private int cornerradius;
        /// <summary>
        /// Cached replacement records; null means the cache is stale and will be rebuilt on the
        /// next read.
        /// </summary>
        private UDVPanelReplaceCollection replacecollection;

        public override string ToString()
        {
            return "画布";
        }

        public bool Combined { get { return combined; } set { IvProp0(nameof(Combined)); combined = value; IvProp1(nameof(Combined)); } }
        public int BorderThickness { get { return borderthickness; } set { IvProp0(nameof(BorderThickness)); borderthickness = value; IvProp1(nameof(BorderThickness)); } }
        public int CornerRadius { get { return cornerradius; } set { IvProp0(nameof(CornerRadius)); cornerradius = value; IvProp1(nameof(CornerRadius)); } }

        /// <summary>
        /// One replacement per child, in child order, each with its index as old and new id; an
        /// editor sets the new ids (and the kind's own new values) and applies it through
        /// UDVPanelReplaceCommand.
        /// </summary>
        public IUDVPanelReplaceCollection ReplaceCollection
        {
            get
            {
                // Built from the children at the time of reading. For children A, B, C the records
                // are A, B, C, with old and new ids 0, 1, 2.
                if (replacecollection == null)
                {
                    replacecollection = new UDVPanelReplaceCollection();
                    for (int i = 0; i < children.Count; i++)
                    {
                        UDVPanelReplace replace = CreateReplace(children[i]);
                        replace.OldId = replace.NewId = i;
                        replacecollection.Add(replace);
                    }
                }
                return replacecollection;
            }
        }

        /// <summary>The replacement record of one child; layout panels add their placement to it.</summary>
        public virtual UDVPanelReplace CreateReplace(UDVObject child)
        {
            return new UDVPanelReplace(child);
        }

        #region children

        public int Count { get { return children.Count; } }
        public IUDVObject this[int id] { get { return children[id]; } }
        public IEnumerable<UDVObject> Children { get { return children; } }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public virtual void Add(IUDVObject obj)
        {
            // Appending is an insert at the current count.
            Insert(children.Count, obj);
        }

        /// <summary>
        /// Moves the object here from wherever it was. Null, this panel itself, one of its
        /// ancestors and objects of another implementation are refused.
        /// </summary>
        public virtual void Insert(int index, IUDVObject obj)
        {
            UDVObject child = obj as UDVObject;
            // IsChildOf(child) is true when the object is an ancestor of this panel, so inserting
            // it here would make a cycle.
            if (child == null || child == this || IsChildOf(child)) return;
            if (child.Parent == this)
            {
                // Moving inside the panel: the index counts the children after the removal.
                int old = children.IndexOf(child);
                // Example: with children A, B, C, Insert(3, A) removes A at 0, leaving B, C. The
                // index 3 is clamped to 2, A lands last, and the order becomes B, C, A, with a
                // Remove event at 0 and an Add event at 2.
                children.RemoveAt(old);
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, child, old));
            }
            else
            {
                // Detaches the object from its previous container first, which raises that
                // container's own events.
                child.ParentRemoveThis();
            }
            // Out-of-range indexes are clamped: a negative index inserts first, and one past the
            // end appends.
            index = Math.Max(0, Math.Min(index, children.Count));
            children.Insert(index, child);
            child.Parent = this;
            // The child order changed, so the cached replacement records are dropped.
            replacecollection = null;
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, child, index));
        }

        public virtual void Remove(IUDVObject obj)
        {
            UDVObject child = obj as UDVObject;
            // Null, an object of another implementation, or one that is not a child gives -1, and
            // then nothing happens.
            int index = child == null ? -1 : children.IndexOf(child);
            if (index < 0) return;
            children.RemoveAt(index);
            child.Parent = null;
            replacecollection = null;
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, child, index));
        }

        public virtual void Clear()
        {
            // An empty panel raises no event. Otherwise each Parent is cleared before the list is
            // emptied, and one Reset event covers all the removed children.
            if (children.Count == 0) return;
            foreach (UDVObject child in children) child.Parent = null;
            children.Clear();
            replacecollection = null;
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public int IndexOf(IUDVObject obj)
        {
            // Gives -1 for an object that is not a UDVObject child of this panel.
            return children.IndexOf(obj as UDVObject);
        }

        #endregion

        #region copy

        public override IUDVObject Create()
        {
            return new UDVPanel();
        }

        /// <summary>Copies the panel's settings and replaces its children with clones of the other panel's.</summary>
        public override void Load(IUDVObject _that)
        {
            // base.Load calls the overridden LoadCommon, which copies Combined, BorderThickness
            // and CornerRadius.
            base.Load(_that);
            if (!(_that is UDVPanel)) return;
            UDVPanel that = (UDVPanel)_that;
            // Old children are detached but not disposed. Each clone goes through Add, so its
            // Parent and the events are set up as for any insert.
            Clear();
            foreach (UDVObject child in that.children) Add(child.Clone());
        }

        public override void LoadCommon(IUDVObject _that)
        {
            base.LoadCommon(_that);
            if (!(_that is IUDVPanel)) return;
            IUDVPanel that = (IUDVPanel)_that;
            Combined = that.Combined;
            BorderThickness = that.BorderThickness;
            CornerRadius = that.CornerRadius;
        }

        public override void LoadInstance()
        {
            base.LoadInstance();
            // A snapshot of the children is iterated, so the loop keeps working even if the list
            // changes during a child's call.
            foreach (UDVObject child in children.ToList()) child.LoadInstance();
        }

        public override void LoadXamlResource()
        {
            base.LoadXamlResource();
            foreach (UDVObject child in children.ToList()) child.LoadXamlResource();
        }

        public override void Dispose()
        {
            // Children are disposed before this panel drops its own listeners.
            foreach (UDVObject child in children.ToList()) child.Dispose();
            base.Dispose();
        }

        #endregion

        #region file

        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);
            // Panel values are tallied under keys prefixed with the class name, kept apart from
            // the base object's keys.
            fs.PropCountUp("UDVPanel.Combined", Combined);
            fs.PropCountUp("UDVPanel.BorderThickness", BorderThickness);
            fs.PropCountUp("UDVPanel.CornerRadius", CornerRadius);
            // Recursing makes the tally cover the whole tree, so that Save compares against counts
            // that include every descendant.
            foreach (UDVObject child in children) child.Counter(fs);
        }

        /// <summary>Each child is saved as a sub-element named by its XName, with its placement in this panel attached.</summary>
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            if (Combined != fs.PropMostlyOften<bool>("UDVPanel.Combined")) xe.SetB(nameof(Combined), Combined);
            if (BorderThickness != fs.PropMostlyOften<int>("UDVPanel.BorderThickness")) xe.SetI(nameof(BorderThickness), BorderThickness);
            if (CornerRadius != fs.PropMostlyOften<int>("UDVPanel.CornerRadius")) xe.SetI(nameof(CornerRadius), CornerRadius);
            foreach (UDVObject child in children)
            {
                // SaveAttached runs on the child's own element after the child has saved itself,
                // so the panel's data sits beside the child's attributes.
                XElement xchild = xe.AddC(child.XName);
                child.Save(fs, xchild);
                SaveAttached(child, xchild);
            }
        }

        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            // Starts from the most frequent values and then overrides them from the attributes; an
            // unparsable value keeps the default.
            Combined = fs.PropMostlyOften<bool>("UDVPanel.Combined");
            BorderThickness = fs.PropMostlyOften<int>("UDVPanel.BorderThickness");
            CornerRadius = fs.PropMostlyOften<int>("UDVPanel.CornerRadius");
            foreach (XAttribute xa in xe.Attributes())
            {
                int i;
                bool b;
                switch (xa.Name.LocalName)
                {
                    case nameof(Combined): if (bool.TryParse(xa.Value, out b)) Combined = b; break;
                    case nameof(BorderThickness): if (int.TryParse(xa.Value, out i)) BorderThickness = i; break;
                    case nameof(CornerRadius): if (int.TryParse(xa.Value, out i)) CornerRadius = i; break;
                }
            }
            // Existing children are dropped, so loading replaces them rather than adding to them.
            Clear();
            // Elements that name no object (a kind's own settings) are skipped here.
            foreach (XElement xchild in xe.Elements())
            {
                UDVObject child = LoadXml(fs, xchild);
                if (child == null) continue;
                // The child is added before LoadAttached runs, so a subclass reading the child's
                // placement finds it already in this panel.
                Add(child);
                LoadAttached(child, xchild);
            }
        }

        /// <summary>Writes what this panel keeps about one child (grid cell, dock side, page title) on the child's element.</summary>
        protected virtual void SaveAttached(UDVObject child, XElement xe)
        {
        }

        /// <summary>
        /// The base panel keeps no data about its children beyond their own Rect, so both hooks are
        /// empty here.
        /// </summary>
        protected virtual void LoadAttached(UDVObject child, XElement xe)
        {
        }

        #endregion
    }

    /// <summary>
    /// 面板子对象的替换记录：子对象的旧位置与新位置（序号），布局面板加上各自的放置信息。
    /// </summary>
    public class UDVPanelReplace : IUDVPanelReplace
    {
        private UDVObject child;
        private int oldid, newid;

        public UDVPanelReplace(UDVObject _child)
        {
            child = _child;
        }

        public UDVObject Child { get { return child; } }
        IUDVObject IUDVPanelReplace.Child { get { return child; } }
        /// <summary>
        /// The child's name, or its ToString text when the name is empty.
        /// </summary>
        public string ChildName { get { return string.IsNullOrEmpty(child?.Name) ? child?.ToString() : child.Name; } }
        /// <summary>
        /// Both ids raise PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public int OldId { get { return oldid; } set { oldid = value; IvProp(nameof(OldId)); } }
        public int NewId { get { return newid; } set { newid = value; IvProp(nameof(NewId)); } }

        /// <summary>
        /// Hooks for subclasses to restore or apply a child's placement; the base record carries
        /// none, so both are empty.
        /// </summary>
        public virtual void ApplyOld(IUDVObject parent)
        {
        }

        public virtual void ApplyNew(IUDVObject parent)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class UDVPanelReplaceCollection : IUDVPanelReplaceCollection
    {
        private List<IUDVPanelReplace> items = new List<IUDVPanelReplace>();

        public int Count { get { return items.Count; } }
        public IUDVPanelReplace this[int id] { get { return items[id]; } }

        public void Add(IUDVPanelReplace item)
        {
            // Records keep the order they were added in, which ReplaceCollection makes the child
            // order.
            items.Add(item);
        }
    }

    /// <summary>One change listener per watched object, for settings that a panel keeps about its children.</summary>
    public class UDVPropertyChangedListener
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Forwards the original sender and arguments, so one listener can be attached as a handler
        /// to many watched objects and re-raise all their changes as a single event.
        /// </summary>
        public void Invoke(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(sender, e);
        }
    }
}
