/*
 * Describes a group of radio buttons built on UDVSelector, holding a radio box used as the
 * per-item layout, a text template and an orientation. LoadCommon copies these from another group.
 * Counter feeds the orientation and the layout's margin and alignments into the file store. Save
 * writes each one only when it differs from the store's PropMostlyOften value, and nests the
 * template and layout as child elements. Load starts from the shared orientation and rebuilds the
 * template and layout from those child elements.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using Draverio.UDVs.Medias;


using System;
using Draverio.Common.Converters.Objects;
using System.Xml.Linq;
using System.Windows;
using Draverio.Common.UDVs;


namespace Draverio.UDVs.Objects
{
    public class UDVRadioBoxGroup : UDVSelector, IUDVRadioBoxGroup
    {
         
        /// <summary>
        /// This is a template radio box; only its Margin and alignments are counted and saved by
        /// this class.
        /// </summary>
        private IUDVRadioBox itemlayout;
         
        private IUDVTextItem texttemplate;
         
        private Draverio.Common.UDVs.Objects.Enum_UDVRadioBoxGroupOrientation orientation;

         
        public IUDVRadioBox ItemLayout
        {
            get { return this.itemlayout; }
            set { IvProp0("ItemLayout"); this.itemlayout = value; IvProp1("ItemLayout"); }
        }
         
        public IUDVTextItem TextTemplate
        {
            get { return this.texttemplate; }
            set { IvProp0("TextTemplate"); this.texttemplate = value; IvProp1("TextTemplate"); }
        }
         
        public Draverio.Common.UDVs.Objects.Enum_UDVRadioBoxGroupOrientation Orientation
        {
            get { return this.orientation; }
            set { IvProp0("Orientation"); this.orientation = value; IvProp1("Orientation"); }
        }
         
        /// <summary>
        /// Fixed element name for this type, which derived types also return unless they override
        /// it.
        /// </summary>
        public override string XName
        {
            get { return "UDVRadioBoxGroup"; }
        }
         
        public override IUDVObject Create() { return new UDVRadioBoxGroup(); }

         
        public override void LoadCommon(IUDVObject _that)
        {
            base.LoadCommon(_that);
            if (!(_that is UDVRadioBoxGroup)) return;
            UDVRadioBoxGroup that = (UDVRadioBoxGroup)_that;
            // ItemLayout is cloned through IUDVObject and cast back with as, so a clone that is
            // not an IUDVRadioBox becomes null.
            this.ItemLayout = (((IUDVObject)that.ItemLayout)?.Clone()) as IUDVRadioBox;
            this.TextTemplate = that.TextTemplate?.Clone();
            this.Orientation = that.Orientation;
        }

        public override void Counter(Draverio.UDVs.Files.UDVFileStored fs)
        {
            base.Counter(fs);
            // Orientation is counted under a prefixed key, while the layout values use the plain
            // Margin and alignment keys, so they are pooled with any other values counted under
            // those same names.
            fs.PropCountUp("UDVRadioBoxGroup.Orientation", Orientation);
            if (ItemLayout != null)
            {
                fs.PropCountUp("Margin", ItemLayout.Margin);
                fs.PropCountUp("VerticalAlignment", ItemLayout.VerticalAlignment);
                fs.PropCountUp("HorizontalAlignment", ItemLayout.HorizontalAlignment);
            }
        }
         
        public override void Save(UDVFileStored fs, XElement xe)
        {
            var convThickness = new QConverter_Thickness();
            
            base.Save(fs, xe);
            if (this.Orientation != fs.PropMostlyOften<Draverio.Common.UDVs.Objects.Enum_UDVRadioBoxGroupOrientation>("UDVRadioBoxGroup.Orientation"))
                xe.SetV("Orientation", this.Orientation.ToString());
            // The template goes into a TextTemplate child through UDVTextItem.Save, and Load reads
            // it back into a new UDVTextItem.
            if (this.TextTemplate != null) ((UDVTextItem)this.TextTemplate).Save(fs, xe.AddC("TextTemplate"));
            if (ItemLayout != null)
            {
                var subxe = xe.AddC("ItemLayout");
                // The layout child receives only the values that differ from the shared ones, so
                // an empty ItemLayout element still records that a layout exists.
                if (ItemLayout.Margin != fs.PropMostlyOften<Thickness>("Margin")) subxe.SetV("Margin", convThickness.ToTarget(ItemLayout.Margin));
                if (ItemLayout.VerticalAlignment != fs.PropMostlyOften<VerticalAlignment>("VerticalAlignment")) subxe.SetV("VerticalAlignment", ItemLayout.VerticalAlignment.ToString());
                if (ItemLayout.HorizontalAlignment != fs.PropMostlyOften<HorizontalAlignment>("HorizontalAlignment")) subxe.SetV("HorizontalAlignment", ItemLayout.HorizontalAlignment.ToString());
            }
        }
         
        public override void Load(Draverio.UDVs.Files.UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            // Start from the shared orientation. Enum.TryParse overwrites it, and on text it
            // cannot parse it sets the enum's default value rather than keeping the shared one.
            this.orientation = fs.PropMostlyOften<Enum_UDVRadioBoxGroupOrientation>("UDVRadioBoxGroup.Orientation");
            foreach (var xa in xe.Attributes())
            {
                if (xa.Name.LocalName == "Orientation") Enum.TryParse<Enum_UDVRadioBoxGroupOrientation>(xa.Value, out orientation);
            }
            foreach (var xe1 in xe.Elements())
            {
                switch (xe1.Name.LocalName)
                {
                    case "TextTemplate":
                        var item1 = new UDVTextItem();
                        item1.Load(fs, xe1);
                        this.TextTemplate = item1;
                        break;
                    case "ItemLayout":
                        // The layout is rebuilt as a new UDVRadioBox loaded from the ItemLayout
                        // element; a repeated element replaces the earlier one.
                        var item2 = new UDVRadioBox();
                        item2.Load(fs, xe1);
                        this.ItemLayout = item2;
                        break;
                    default: break;
                }
            }
        }
         
    }
}
