/*
 * Keeps an ordered list of pie slices plus palette settings, and raises Render whenever something
 * that affects drawing changes. Add, Remove and Clear pair each list change with subscribing or
 * unsubscribing the slice's events. The slice handlers move the value subscription whenever a
 * slice's Value is replaced. Load(IUDVObject) copies another pie through clones. Save and Load(fs,
 * xe) write and read one child element per slice, named by the slice's XName and turned back into
 * a typed slice by UDVPieItem.LoadXml.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVPie
        : UDVObject,
        IUDVPie
    {
        private List<IUDVPieItem> items = new List<IUDVPieItem>();
        private bool showpalette = true;
        private IUDVTextItem palettetexttemplate = null;

        /// <summary>
        /// Returns the backing list itself, so slices put in through it get no event subscriptions
        /// and raise no Render; Add, Remove and Clear do both.
        /// </summary>
        public IList<IUDVPieItem> Items
        {
            get
            {
                return this.items;
            }
        }
        public bool ShowPalette
        {
            get
            {
                return this.showpalette;
            }
            set
            {
                this.IvProp0("ShowPalette");
                this.showpalette = value;
                this.IvProp1("ShowPalette");
            }
        }
        public IUDVTextItem PaletteTextTemplate
        {
            get
            {
                return this.palettetexttemplate;
            }
            set
            {
                this.IvProp0("PaletteTextTemplate");
                this.palettetexttemplate = value;
                this.IvProp1("PaletteTextTemplate");
            }
        }

        public int Count
        {
            get
            {
                return this.items.Count();
            }
        }
        /// <summary>
        /// Out-of-range indices, negative or at least Count, yield null rather than throwing.
        /// </summary>
        public IUDVPieItem this[int id]
        {
            get
            {
                if (id < 0 || id >= this.Count)
                    return null;
                return this.items[id];
            }
        }
        /// <summary>
        /// Hooks both change events of the slice plus the PropertyChanged of its current Value; the
        /// Changing/Changed pair is what lets the handlers below swap the value subscription when
        /// Value is replaced.
        /// </summary>
        protected void AttachEvent(IUDVPieItem item)
        {
            item.PropertyChanging += this.OnItemPropertyChanging;
            item.PropertyChanged += this.OnItemPropertyChanged;
            if (item.Value != null)
                item.Value.PropertyChanged += this.OnItemValuePropertyChanged;
        }
        protected void DetachEvent(IUDVPieItem item)
        {
            item.PropertyChanging -= this.OnItemPropertyChanging;
            item.PropertyChanged -= this.OnItemPropertyChanged;
            if (item.Value != null)
                item.Value.PropertyChanged -= this.OnItemValuePropertyChanged;
        }
        /// <summary>
        /// Detaches every slice before emptying the list so the old slices stop calling back into
        /// this pie.
        /// </summary>
        public void Clear()
        {
            foreach (var item in this.items)
                this.DetachEvent(item);
            this.items.Clear();
            this.Render?.Invoke(this, new EventArgs());
        }
        public void Add(IUDVPieItem item)
        {
            this.AttachEvent(item);
            this.items.Add(item);
            this.Render?.Invoke(this, new EventArgs());
        }
        public void Remove(IUDVPieItem item)
        {
            // Detaching and Render happen only when the slice was in the list; an unknown item is
            // ignored.
            if (this.items.Remove(item))
            {
                this.DetachEvent(item);
                this.Render?.Invoke(this, new EventArgs());
            }
        }

        public override IUDVObject Create()
        {
            return new UDVPie();
        }
        /// <summary>
        /// Returns after the base copy when the source is not a pie. Clear runs before the copying
        /// loop so earlier slices are detached, and each cloned slice goes through Add so it is
        /// subscribed.
        /// </summary>
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            if (!(_that is IUDVPie))
                return;
            var That = _that as IUDVPie;
            this.ShowPalette = That.ShowPalette;
            this.PaletteTextTemplate = That.PaletteTextTemplate?.Clone();
            this.Clear();
            for (int iy = 0; iy < That.Count; iy++)
            {
                var item = That[iy].Clone();
                this.Add(item);
            }
        }

        // 文件储存
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            xe.SetB("ShowPalette", this.ShowPalette);
            if (this.PaletteTextTemplate != null)
                (this.PaletteTextTemplate as UDVTextItem).Save(fs, xe.AddC("UDVPie.PaletteTextTemplate"));
            // The loop variable casts each slice to UDVPieItem, so every slice must derive from
            // it; its XName becomes the element name, e.g. "Int32" for an int slice.
            foreach (UDVPieItem item in this.items)
                item.Save(fs, xe.AddC(item.XName));
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            this.ShowPalette = xe.GetB("ShowPalette");
            this.Clear();
            // The child named UDVPie.PaletteTextTemplate becomes the template; every other child
            // is offered to LoadXml, and names it does not recognise come back null and are
            // skipped.
            foreach (XElement xe2 in xe.Elements())
            {
                if (xe2.Name.LocalName == "UDVPie.PaletteTextTemplate")
                {
                    var That = new UDVTextItem();
                    That.Load(fs, xe2);
                    this.PaletteTextTemplate = That;
                    continue;
                }
                var item = UDVPieItem.LoadXml(fs, xe2);
                if (item != null)
                    this.Add(item);
            }
        }
        
        // 事件响应
        public event EventHandler Render;
        private void OnItemPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (!(sender is IUDVPieItem))
                return;
            var That = sender as IUDVPieItem;
            // Runs before Value is replaced, so the unsubscribe hits the old value object;
            // OnItemPropertyChanged then subscribes to the new one.
            if (e.PropertyName== "Value" && That.Value != null)
                That.Value.PropertyChanged -= this.OnItemValuePropertyChanged;
        }
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is IUDVPieItem))
                return;
            var That = sender as IUDVPieItem;
            // Only a Value replacement raises Render here; Name or Fill changes on a slice do not.
            if(e.PropertyName== "Value")
            {
                if (That.Value != null)
                    That.Value.PropertyChanged += this.OnItemValuePropertyChanged;
                this.Render?.Invoke(this, e);
            }
        }
        private void OnItemValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards the value's own event args, so Render receivers may get either plain
            // EventArgs or PropertyChangedEventArgs.
            this.Render?.Invoke(this, e);
        }
        private void OnItemMininumPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Render?.Invoke(this, e);
        }
        private void OnItemMaxinumPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Render?.Invoke(this, e);
        }
    }
}
