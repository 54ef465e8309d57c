/*
 * Holds the project's image resources as a tree under one root node, with a map from image sources
 * to nodes for reverse lookup, and reports tree changes through the ItemChanged event. Change
 * arguments turn the single parent passed to IvItemChanged into an old and a new parent, chosen by
 * the kind of change.
 */
using System;
using System.Collections.Generic;
using WPF = System.Windows;
using WPFMedia = System.Windows.Media;
using WPFControl = System.Windows.Controls.Image;
using WPFController = System.Windows.Controls.StretchDirection;
using Draverio.Common;
using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Objects
{
    public class UDVImageResources :
        IUDVImageResources
    {
        /// <summary>
        /// The interface's Root returns the same node as the public Root.
        /// </summary>
        UDVImageResourcesTree root; IUDVImageResourcesTree IUDVImageResources.Root
        {
            get { return this.Root; }
        }
        /// <summary>
        /// Maps an image source to the node holding it. Find reads it, and being internal it is
        /// reachable from the rest of this assembly.
        /// </summary>
        internal Dictionary<WPFMedia.ImageSource, IUDVImageResourcesTree> i2t;
        public UDVImageResources()
        {
            this.root = new UDVImageResourcesTree(this, null, string.Empty);
            this.i2t = new Dictionary<WPFMedia.ImageSource, IUDVImageResourcesTree>();
        }
        public UDVImageResourcesTree Root { get { return this.root; } }
        /// <summary>
        /// Key lookup is delegated entirely to the root node.
        /// </summary>
        public IUDVImageResourcesTree this[string key]
        {
            get { return this.root[key]; }
        }
        /// <summary>
        /// Disposes the old root before replacing it with a fresh one built the same way as in the
        /// constructor.
        /// </summary>
        public void Clear()
        {
            this.root.Dispose();
            this.root = new UDVImageResourcesTree(this, null, string.Empty);
        }
        /// <summary>
        /// Returns null when the image has no entry, since TryGetValue leaves the out value at its
        /// default. A null image makes the dictionary throw.
        /// </summary>
        public IUDVImageResourcesTree Find(WPFMedia.ImageSource image)
        {
            IUDVImageResourcesTree tree = null;
            this.i2t.TryGetValue(image, out tree);
            return tree;
        }
        public event UDVImageResourceChangedEventHandler ItemChanged;
        internal void IvItemChanged(
            Enum_UDVImageResourceChangedEvent _e,
            IUDVImageResourcesTree _changedtree,
            IUDVImageResourcesTree _parent)
        {
            // With no subscribers, nothing is raised and no argument object is built.
            if (this.ItemChanged != null)
                this.ItemChanged(
                    this,
                    new UDVImageResourceChangedEventArgs(
                        _e,
                        _changedtree,
                        _parent));
        }
    }

    public class UDVImageResourceChangedEventArgs :
        EventArgs
    {
        Enum_UDVImageResourceChangedEvent e; public Enum_UDVImageResourceChangedEvent E
        {
            get { return this.e; }
        }
        IUDVImageResourcesTree changedtree; public IUDVImageResourcesTree ChangedTree
        {
            get { return this.changedtree; }
        }
        IUDVImageResourcesTree oldparent; public IUDVImageResourcesTree OldParent
        {
            get { return this.oldparent; }
        }
        IUDVImageResourcesTree newparent; public IUDVImageResourcesTree NewParent
        {
            get { return this.newparent; }
        }
        public UDVImageResourceChangedEventArgs(
            Enum_UDVImageResourceChangedEvent _e,
            IUDVImageResourcesTree _changedtree,
            IUDVImageResourcesTree _parent)
            : base()
        {
            this.e = _e;
            this.changedtree = _changedtree;
            // Insert reports the parent as new parent only, Remove as old parent only, and
            // SourceChanged as both, since the node did not move. For example, removing a node
            // from parent P gives OldParent P and NewParent null. Any other kind leaves both null.
            switch (this.e)
            {
                case Enum_UDVImageResourceChangedEvent.Insert:
                    this.oldparent = null;
                    this.newparent = _parent;
                    break;
                case Enum_UDVImageResourceChangedEvent.Remove:
                    this.oldparent = _parent;
                    this.newparent = null;
                    break;
                case Enum_UDVImageResourceChangedEvent.SourceChanged:
                    this.oldparent = _parent;
                    this.newparent = _parent;
                    break;
            }
        }
    }
}
