/*
 * Models an image element that binds to a node of the project's image resource tree, can copy
 * another element, and round-trips through XML attributes. Every setter goes through a protected
 * _Set method that brackets the field write with IvProp0 and IvProp1 calls naming the property.
 * SetResource ties ResourceKey and Source to a tree node and follows that node's later Source
 * changes, while FindResource rebinds by key after a copy or a load. Counter records the three
 * layout values in the store, and Save omits each one that equals the store's PropMostlyOften
 * value.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;
using Draverio.Common;
using Draverio.Common.Converters;
using Draverio.Common.Converters.Objects;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Objects;
using Draverio.GCode;
using Draverio.UDVs.Files;
using WPF = System.Windows;
using WPFController = System.Windows.Controls.StretchDirection;
using WPFControl = System.Windows.Controls.Image;
using WPFMedia = System.Windows.Media;

namespace Draverio.UDVs.Objects
{
    public class UDVImage :
        UDVObject, IUDVImage
    {
        /// <summary>
        /// Stretch Fill and StretchDirection Both come from the field initializers, so a new image
        /// fills its box and may scale up or down.
        /// </summary>
        public UDVImage()
        {
            this.SizeToContent = true;
            this.Background = WPFMedia.Brushes.Transparent;
        }
        public override Type WpfTargetType
        {
            get { return typeof(WPFControl); }
        }
        string resourcekey; public string ResourceKey
        {
            get { return this.resourcekey; }
            set { this._SetResourceKey(value); }
        }
        WPFMedia.ImageSource source; public WPFMedia.ImageSource Source
        {
            get { return this.source; }
            set { this._SetSource(value); }
        }
        WPF.Thickness padding; public WPF.Thickness Padding
        {
            get { return this.padding; }
            set { this._SetPadding(value); }
        }
        WPFMedia.Stretch stretch = WPFMedia.Stretch.Fill; public WPFMedia.Stretch Stretch
        {
            get { return this.stretch; }
            set { this._SetStretch(value); }
        }
        WPFController stretchdirection = WPFController.Both; public WPFController StretchDirection
        {
            get { return this.stretchdirection; }
            set { this._SetStretchDirection(value); }
        }

        /// <summary>
        /// Node the image is bound to. Only SetResource assigns it, and
        /// OnResourceTreePropertyChanged reads Source from it.
        /// </summary>
        IUDVImageResourcesTree restree; public IUDVImageResourcesTree ResourceTree
        {
            get { return this.restree; }
        }
        protected void _SetResourceKey(string value)
        {
            this.IvProp0("ResourceKey");
            this.resourcekey = value;
            this.IvProp1("ResourceKey");
        }
        protected void _SetSource(WPFMedia.ImageSource value)
        {
            this.IvProp0("Source");
            this.source = value;
            this.IvProp1("Source");
        }
        protected void _SetPadding(WPF.Thickness value)
        {
            this.IvProp0("Padding");
            this.padding = value;
            this.IvProp1("Padding");
        }
        protected void _SetStretch(WPFMedia.Stretch value)
        {
            this.IvProp0("Stretch");
            this.stretch = value;
            this.IvProp1("Stretch");
        }
        protected void _SetStretchDirection(WPFController value)
        {
            this.IvProp0("StretchDirection");
            this.stretchdirection = value;
            this.IvProp1("StretchDirection");
        }
        /// <summary>
        /// Unhooks the old node before the swap, so passing the same node twice still leaves one
        /// handler. A null node, or a ToResourceKey result of null, gives an empty key rather than
        /// null, and a null node also clears Source.
        /// </summary>
        public void SetResource(IUDVImageResourcesTree treenode)
        {
            if (this.restree != null)
                (this.restree).PropertyChanged -= this.OnResourceTreePropertyChanged;
            this.restree = treenode;
            this.ResourceKey = (treenode == null ? null : treenode.ToResourceKey()) ?? string.Empty;
            this.Source = (treenode == null ? null : treenode.Source);
            if (this.restree != null)
                (this.restree).PropertyChanged += this.OnResourceTreePropertyChanged;
        }
        /// <summary>
        /// Leaves Source untouched while the project is null or the key is null or empty. Otherwise
        /// the lookup result goes to SetResource, so a null result empties the key and clears
        /// Source.
        /// </summary>
        public void FindResource()
        {
            IUDVProject pj = App.MC.UDV;
            if (pj == null) return;
            if (string.IsNullOrEmpty(this.ResourceKey)) return;
            this.SetResource(pj.ImageResources[this.ResourceKey]);
        }
        public override IUDVObject Create()
        {
            return new UDVImage();
        }
        /// <summary>
        /// Only base state is copied from an object that is not an image. The tree binding is not
        /// copied: FindResource rebinds by the copied key and may replace the copied Source.
        /// </summary>
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            if (!(_that is UDVImage)) return;
            UDVImage that = (UDVImage)_that;
            this.ResourceKey = that.ResourceKey;
            this.Source = that.Source;
            this.Padding = that.Padding;
            this.Stretch = that.Stretch;
            this.StretchDirection = that.StretchDirection;
            this.FindResource();
        }
        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);
            fs.PropCountUp("Padding", this.Padding);
            fs.PropCountUp("Stretch", this.Stretch);
            fs.PropCountUp("StretchDirection", this.StretchDirection);
        }
        /// <summary>
        /// ResourceKey is always written. Each layout value is skipped when it equals the store's
        /// PropMostlyOften value; for example, a Stretch of Fill is omitted if that call returns
        /// Fill. Source is never written and comes back through the key.
        /// </summary>
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            xe.SetV("ResourceKey", this.ResourceKey);
            if (this.Padding != fs.PropMostlyOften<WPF.Thickness>("Padding"))
                xe.SetV("Padding", this.Padding.ToString());
            if (this.Stretch != fs.PropMostlyOften<WPFMedia.Stretch>("Stretch"))
                xe.SetV("Stretch", this.Stretch.ToString());
            if (this.StretchDirection != fs.PropMostlyOften<WPFController>("StretchDirection"))
                xe.SetV("StretchDirection", this.StretchDirection.ToString());
        }
        /// <summary>
        /// Defaults each layout value to the store's PropMostlyOften value, so an attribute that
        /// Save skipped restores to that value before any present attribute overrides it.
        /// </summary>
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            QConverter_Thickness thconv = new QConverter_Thickness();
            this.Padding = fs.PropMostlyOften<WPF.Thickness>("Padding");
            this.Stretch = fs.PropMostlyOften<WPFMedia.Stretch>("Stretch");
            this.StretchDirection = fs.PropMostlyOften<WPFController>("StretchDirection");
            foreach (XAttribute xa in xe.Attributes())
            {
                switch (xa.Name.LocalName)
                {
                    case "ResourceKey":
                        this.ResourceKey = xa.Value;
                        break;
                    case "Padding":
                        this.Padding = thconv.ToSource(xa.Value);
                        break;
                    case "Stretch":
                        // Accepts the name Save wrote, such as Uniform. A value that Enum.Parse
                        // rejects is swallowed, and the default stays.
                        try { this.Stretch = (WPFMedia.Stretch)Enum.Parse(typeof(WPFMedia.Stretch), xa.Value); }
                        catch (Exception)
                        { }
                        break;
                    case "StretchDirection":
                        try { this.StretchDirection = (WPFController)Enum.Parse(typeof(WPFController), xa.Value); }
                        catch (Exception)
                        { }
                        break;
                }
            }
            // Comes after all attributes, so the key just read can bind Source.
            this.FindResource();
        }
        /// <summary>
        /// Copies only Source changes, reading them from the bound node rather than from sender.
        /// </summary>
        void OnResourceTreePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Source")
                this.Source = this.restree?.Source;
        }
    }
}
