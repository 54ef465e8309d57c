/*
 * Keeps two kinds of design-time resource: a tree of image nodes, and a flat list of named text
 * templates. In the image tree, the words on the path below the root, joined with '/', form each
 * image's resource key. Each image node writes itself into its root's i2t reverse index whenever
 * its Source changes and takes itself out on Dispose. Nodes report inserts, removals and image
 * changes to the root through IvItemChanged. Text items are saved to and loaded from "Item"
 * elements, and each loaded item goes back in through AddItem.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// 图片素材树的一个节点：从根起的词连成资源键（"文件夹/图片"），叶节点带图片。
    /// </summary>
    public class UDVImageResourcesTree : IUDVImageResourcesTree
    {
        /// <summary>Separates the words of a resource key.</summary>
        public const char KeySeparator = '/';

        /// <summary>
        /// The owner of the whole tree, passed on to each child by AddChild; its i2t dictionary
        /// maps an image back to the node holding it.
        /// </summary>
        private UDVImageResources root;
        private UDVImageResourcesTree parent;
        private string word;
        private string filename;
        private ImageSource source;
        private List<UDVImageResourcesTree> children = new List<UDVImageResourcesTree>();

        public UDVImageResourcesTree(UDVImageResources _root, UDVImageResourcesTree _parent, string _word)
        {
            root = _root;
            parent = _parent;
            word = _word;
        }

        public override string ToString()
        {
            return word;
        }

        public IUDVImageResources Root { get { return root; } }
        public IUDVImageResourcesTree Parent { get { return parent; } }
        public string Word { get { return word; } }
        public string Filename { get { return filename; } set { filename = value; IvProp(nameof(Filename)); } }
        public IEnumerable<IUDVImageResourcesTree> Children { get { return children; } }

        /// <summary>The image; the resources' reverse index follows it.</summary>
        public ImageSource Source
        {
            get { return source; }
            set
            {
                // The old image is unmapped only if the index still points at this node, so
                // another node showing the same image keeps its entry. The new image then maps to
                // this node, replacing any earlier owner.
                if (source != null && root.i2t.TryGetValue(source, out var t) && t == this) root.i2t.Remove(source);
                source = value;
                if (source != null) root.i2t[source] = this;
                IvProp(nameof(Source));
                // The root is told after the node's own notification, with the parent named as the
                // container of the change.
                root.IvItemChanged(Enum_UDVImageResourceChangedEvent.SourceChanged, this, parent);
            }
        }

        /// <summary>The node a key names below this one ("a/b" is child a's child b); null for none.</summary>
        public IUDVImageResourcesTree this[string key]
        {
            get
            {
                // An empty or null key names this node itself.
                if (string.IsNullOrEmpty(key)) return this;
                UDVImageResourcesTree node = this;
                // Each word picks the first child with exactly that word, so among children with
                // duplicate words only the first is reachable. For "pics/logo" the walk goes to
                // child "pics", then to its child "logo"; a missing word at any step gives null.
                foreach (string w in key.Split(KeySeparator))
                {
                    node = node.children.FirstOrDefault(_c => _c.word == w);
                    if (node == null) return null;
                }
                return node;
            }
        }

        public IUDVImageResourcesTree GetOrAddChild(string childword)
        {
            // AddChild does not check for a word already present; going through here keeps words
            // unique under one node.
            return children.FirstOrDefault(_c => _c.word == childword) ?? AddChild(childword);
        }

        public IUDVImageResourcesTree AddChild(string childword)
        {
            var child = new UDVImageResourcesTree(root, this, childword);
            children.Add(child);
            IvProp(nameof(Children));
            root.IvItemChanged(Enum_UDVImageResourceChangedEvent.Insert, child, this);
            return child;
        }

        public void RemoveChild(string childword)
        {
            // Every child with the word is removed, not just the first; the list is copied because
            // it changes inside the loop. Each child is disposed, which drops its subtree's images
            // from the index, before the root hears of the removal.
            foreach (var child in children.Where(_c => _c.word == childword).ToList())
            {
                children.Remove(child);
                child.Dispose();
                root.IvItemChanged(Enum_UDVImageResourceChangedEvent.Remove, child, this);
            }
            // Children is raised even when no child had the word.
            IvProp(nameof(Children));
        }

        public void ClearChild()
        {
            // Goes word by word through a copy. When words repeat, the first RemoveChild of a word
            // takes all of them and the later calls find nothing.
            foreach (var child in children.ToList()) RemoveChild(child.word);
        }

        public string ToResourceKey()
        {
            // The root contributes no word. For root, then "pics", then "logo": "pics" sees an
            // empty key above it and yields "pics", and "logo" yields "pics/logo".
            if (parent == null) return string.Empty;
            string up = parent.ToResourceKey();
            return string.IsNullOrEmpty(up) ? word : up + KeySeparator + word;
        }

        public void Dispose()
        {
            // Disposal is depth-first and sends no notifications; RemoveChild reports the removal
            // after this returns.
            foreach (var child in children) child.Dispose();
            children.Clear();
            if (source != null && root.i2t.TryGetValue(source, out var t) && t == this) root.i2t.Remove(source);
            source = null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// 文本素材：按名称保存的文本样式（字体、颜色与内容），供文本对象套用。
    /// </summary>
    public class UDVTextResources : IUDVTextResources
    {
        /// <summary>
        /// Names are matched with ==, so lookups are case-sensitive; AddItem adds no second item
        /// under a name already present.
        /// </summary>
        private List<UDVTextResourceItem> items = new List<UDVTextResourceItem>();

        public IEnumerable<IUDVTextResourceItem> Items { get { return items; } }

        public IUDVTextResourceItem GetItem(string name)
        {
            return items.FirstOrDefault(_i => _i.Name == name);
        }

        /// <summary>Adds the item under the name, replacing one of the same name.</summary>
        public void AddItem(string name, IUDVTextItem item)
        {
            var old = items.FirstOrDefault(_i => _i.Name == name);
            if (old != null)
            {
                // Replacing keeps the existing item object and its place in the list. Only its
                // Template changes, which raises the item's own Template notification rather than
                // Items.
                old.Template = item;
                return;
            }
            items.Add(new UDVTextResourceItem(this) { Name = name, Template = item });
            IvProp(nameof(Items));
        }

        public void RemoveItem(string name)
        {
            // An unknown name gives null from GetItem, which the other overload finds in the list
            // and ignores.
            RemoveItem(GetItem(name));
        }

        public void RemoveItem(IUDVTextResourceItem item)
        {
            // An item of another IUDVTextResourceItem type casts to null and is not found, so
            // nothing is disposed or raised.
            if (items.Remove(item as UDVTextResourceItem))
            {
                item.Dispose();
                IvProp(nameof(Items));
            }
        }

        public void Clear()
        {
            // Items are disposed before the list is emptied, which cuts their back link to this
            // collection.
            foreach (var item in items) item.Dispose();
            items.Clear();
            IvProp(nameof(Items));
        }

        /// <summary>Each item is an "Item" element with its Name and the text item's settings.</summary>
        public void Save(XElement xroot)
        {
            UDVFileStored fs = new UDVFileStored();
            foreach (var item in items)
            {
                XElement xi = xroot.AddC("Item");
                // A template that is not a UDVTextItem still gets an Item element, holding only
                // its Name.
                xi.SetV("Name", item.Name);
                (item.Template as UDVTextItem)?.Save(fs, xi);
            }
        }

        public void Load(XElement xroot)
        {
            // Existing items are dropped first, so a null element leaves the collection empty
            // rather than unchanged.
            Clear();
            if (xroot == null) return;
            UDVFileStored fs = new UDVFileStored();
            foreach (XElement xi in xroot.Elements("Item"))
            {
                UDVTextItem template = new UDVTextItem();
                template.Load(fs, xi);
                // Going through AddItem means a name repeated in the file keeps one item, holding
                // the template from its last element.
                AddItem(xi.GetV("Name"), template);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class UDVTextResourceItem : IUDVTextResourceItem
    {
        private UDVTextResources parent;
        private string name = string.Empty;
        private IUDVTextItem template;

        public UDVTextResourceItem(UDVTextResources _parent)
        {
            parent = _parent;
        }

        public override string ToString()
        {
            return name;
        }

        public IUDVTextResources Parent { get { return parent; } }
        public string Name { get { return name; } set { name = value; IvProp(nameof(Name)); } }
        public IUDVTextItem Template { get { return template; } set { template = value; IvProp(nameof(Template)); } }

        public void Dispose()
        {
            // Only the link to the owning collection is cut; the template is left as it is.
            parent = null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
