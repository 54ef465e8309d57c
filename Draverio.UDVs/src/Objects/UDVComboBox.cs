/*
 * Describes a WPF ComboBox as a UDVSelector with an optional text template and text layout, a
 * border thickness and two background brushes, and moves these values between objects and XML.
 * Every setter wraps its field change between IvProp0 and IvProp1 calls that carry the property
 * name. Counter reports values to UDVFileStored under the same keys that Save and Load look up
 * with PropMostlyOften. Save writes a value only when it differs from that lookup, and Load seeds
 * from the lookup before applying attributes and child elements.
 */
using System;
using System.Windows.Media;
using System.Xml.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Converters.Objects;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using Draverio.UDVs.Medias;
using Visibility = System.Windows.Visibility;
using Thickness = System.Windows.Thickness;
using VerticalAlignment = System.Windows.VerticalAlignment;
using HorizontalAlignment = System.Windows.HorizontalAlignment;

namespace Draverio.UDVs.Objects
{
    public class UDVComboBox : UDVSelector, IUDVComboBox
    {
        public override Type WpfTargetType => typeof(System.Windows.Controls.ComboBox);

        /// <summary>
        /// Only this layout's Margin, VerticalAlignment and HorizontalAlignment are counted and
        /// written; Load rebuilds it through UDVText.Load.
        /// </summary>
        private IUDVText textlayout;
        public IUDVText TextLayout
        {
            get => textlayout;
            set { IvProp0("TextLayout"); textlayout = value; IvProp1("TextLayout"); }
        }

        private IUDVTextItem texttemplate = null;
        public IUDVTextItem TextTemplate
        {
            get => texttemplate;
            set { IvProp0("TextTemplate"); texttemplate = value; IvProp1("TextTemplate"); }
        }
        private int borderthickness = 1;
        public int BorderThickness
        {
            get => borderthickness;
            set { IvProp0("BorderThickness"); borderthickness = value; IvProp1("BorderThickness"); }
        }

        private Brush mouseoverbackground = null;
        public Brush MouseOverBackground
        {
            get => mouseoverbackground;
            set { IvProp0("MouseOverBackground"); mouseoverbackground = value; IvProp1("MouseOverBackground"); }
        }

        private Brush mousedownbackground = null;
        public Brush MouseDownBackground
        {
            get => mousedownbackground;
            set { IvProp0("MouseDownBackground"); mousedownbackground = value; IvProp1("MouseDownBackground"); }
        }

        public override IUDVObject Create() => new UDVComboBox();

        /// <summary>
        /// A source that is not a UDVComboBox contributes only its base part. The template, layout
        /// and brushes are cloned so the two objects share none of them. TextLayout becomes null if
        /// the source layout is not an IUDVObject or its clone is not an IUDVText.
        /// </summary>
        public override void LoadCommon(IUDVObject _that)
        {
            base.LoadCommon(_that);

            if (!(_that is UDVComboBox))
                { return; }
            UDVComboBox that = (UDVComboBox)_that;

            TextTemplate = that.TextTemplate?.Clone();
            TextLayout = (that.TextLayout as IUDVObject)?.Clone() as IUDVText;
            BorderThickness = that.BorderThickness;
            MouseOverBackground = that.MouseOverBackground?.Clone();
            MouseDownBackground = that.MouseDownBackground?.Clone();
        }
        /// <summary>
        /// Adds nothing beyond base.Load, because the combo box values are copied by LoadCommon.
        /// </summary>
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);

            if (!(_that is UDVComboBox))
                { return; }
            UDVComboBox that = (UDVComboBox)_that;
        }

        /// <summary>
        /// The key strings must match those in Save and Load exactly, since Save compares against
        /// fs.PropMostlyOften for the same keys. Null brushes are wrapped and counted as well.
        /// </summary>
        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);

            fs.PropCountUp<int>("UDVComboBox.BorderThickness", BorderThickness);
            fs.PropCountUp<UDVEquatableBrush>("UDVComboBox.MouseDownBackground", new UDVEquatableBrush(MouseDownBackground));
            fs.PropCountUp<UDVEquatableBrush>("UDVComboBox.MouseOverBackground", new UDVEquatableBrush(MouseOverBackground));

            // The cast requires a UDVTextItem; any other IUDVTextItem implementation throws
            // InvalidCastException here and in Save.
            if (TextTemplate != null)
                { ((UDVTextItem)TextTemplate).Counter(fs); }
            if (TextLayout != null)
            {
                // These layout keys carry no type prefix and are the same strings UDVTextBox
                // counts its TextLayout under.
                fs.PropCountUp<Thickness>("Margin", TextLayout.Margin);
                fs.PropCountUp<VerticalAlignment>("VerticalAlignment", TextLayout.VerticalAlignment);
                fs.PropCountUp<HorizontalAlignment>("HorizontalAlignment", TextLayout.HorizontalAlignment);
            }
        }
        /// <summary>
        /// For example, if fs.PropMostlyOften gives 1 for "UDVComboBox.BorderThickness" and this
        /// box has 2, BorderThickness is written as 2. A box with 1 writes nothing and reloads as 1
        /// from the same lookup.
        /// </summary>
        public override void Save(UDVFileStored fs, XElement xe)
        {
            QConverter_Thickness tcQConverter_Thickness = new QConverter_Thickness();
            QConverter_Brush tcQConverter_Brush = new QConverter_Brush();

            base.Save(fs, xe);

            if (TextTemplate != null)
                { ((UDVTextItem)TextTemplate).Save(fs, xe.AddC(nameof(TextTemplate))); }
            if (TextLayout != null)
            {
                // The element is added even when all three layout values match, because its
                // presence alone makes Load create a layout.
                XElement tcXE = xe.AddC(nameof(TextLayout));
                if (TextLayout.Margin != fs.PropMostlyOften<Thickness>("Margin"))
                    { tcXE.SetV("Margin", tcQConverter_Thickness.ToTarget(TextLayout.Margin)); }
                if (TextLayout.VerticalAlignment != fs.PropMostlyOften<VerticalAlignment>("VerticalAlignment"))
                    { tcXE.SetV(nameof(VerticalAlignment), TextLayout.VerticalAlignment.ToString()); }
                if (TextLayout.HorizontalAlignment != fs.PropMostlyOften<HorizontalAlignment>("HorizontalAlignment"))
                    { tcXE.SetV(nameof(HorizontalAlignment), TextLayout.HorizontalAlignment.ToString()); }
            }

            if (BorderThickness != fs.PropMostlyOften<int>("UDVComboBox.BorderThickness"))
                { xe.SetI(nameof(BorderThickness), BorderThickness); }
            if (!new UDVEquatableBrush(MouseDownBackground).Equals(fs.PropMostlyOften<UDVEquatableBrush>("UDVComboBox.MouseDownBackground")))
                { xe.SetV(nameof(MouseDownBackground), tcQConverter_Brush.ToTarget(MouseDownBackground)); }
            if (!new UDVEquatableBrush(MouseOverBackground).Equals(fs.PropMostlyOften<UDVEquatableBrush>("UDVComboBox.MouseOverBackground")))
                { xe.SetV(nameof(MouseOverBackground), tcQConverter_Brush.ToTarget(MouseOverBackground)); }
        }
        /// <summary>
        /// int.Parse throws on a malformed BorderThickness attribute, and that exception leaves
        /// Load. TextTemplate and TextLayout are replaced only when their child element exists;
        /// otherwise they keep their earlier values.
        /// </summary>
        public override void Load(UDVFileStored fs, XElement xe)
        {
            QConverter_Brush tcQConverter_Brush = new QConverter_Brush();

            base.Load(fs, xe);

            BorderThickness = fs.PropMostlyOften<int>("UDVComboBox.BorderThickness");
            MouseDownBackground = fs.PropMostlyOften<UDVEquatableBrush>("UDVComboBox.MouseDownBackground").Brush;
            MouseOverBackground = fs.PropMostlyOften<UDVEquatableBrush>("UDVComboBox.MouseOverBackground").Brush;

            foreach (XAttribute tcXA in xe.Attributes())
            {
                switch (tcXA.Name.LocalName)
                {
                case "BorderThickness":
                    BorderThickness = int.Parse(tcXA.Value);
                    break;
                case "MouseDownBackground":
                    MouseDownBackground = tcQConverter_Brush.ToSource(tcXA.Value);
                    break;
                case "MouseOverBackground":
                    MouseOverBackground = tcQConverter_Brush.ToSource(tcXA.Value);
                    break;
                }
            }
            foreach (XElement tcXE in xe.Elements())
            {
                switch (tcXE.Name.LocalName)
                {
                case "TextTemplate":
                {
                    // A new item is built for each TextTemplate element, so if the element
                    // repeats, the last one wins.
                    UDVTextItem tcUDVTextItem = new UDVTextItem();
                    tcUDVTextItem.Load(fs, tcXE);
                    TextTemplate = tcUDVTextItem;
                    break;
                }
                case "TextLayout":
                {
                    UDVText tcUDVText = new UDVText();
                    tcUDVText.Load(fs, tcXE);
                    TextLayout = tcUDVText;
                    break;
                }
                }
            }
        }
    }
}
