/*
 * Describes a WPF TextBox as a UDVText with an optional text layout, a read-only flag, a border
 * thickness and a corner radius, and moves these values between objects and XML. The three scalar
 * setters go through protected _Set methods that wrap the field change between IvProp0 and IvProp1
 * calls. Counter reports values to UDVFileStored, and Save writes only the values that differ from
 * fs.PropMostlyOften for the same keys. Load seeds from that lookup before applying attributes and
 * the TextLayout child element.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Converters.Objects;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs;
using Draverio.UDVs.Files;
using Draverio.UDVs.Medias;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using Thickness = System.Windows.Thickness;
using VerticalAlignment = System.Windows.VerticalAlignment;
using Visibility = System.Windows.Visibility;

namespace Draverio.UDVs.Objects
{
    public class UDVTextBox : UDVText, IUDVTextBox
    {
        public UDVTextBox()
        {
            SizeToContent = false;
        }

        public override Type WpfTargetType => typeof(System.Windows.Controls.TextBox);

        private IUDVText textlayout;
        public IUDVText TextLayout
        {
            get => textlayout;
            set { IvProp0("TextLayout"); textlayout = value; IvProp1("TextLayout"); }
        }

        private bool isreadonly = false;
        public bool IsReadOnly
        {
            get => isreadonly;
            set { _SetIsReadonly(value); }
        }

        private int borderthickness = 1;
        public int BorderThickness
        {
            get => borderthickness;
            set { _SetBorderThickness(value); }
        }

        private int cornerradius = 0;
        public int CornerRadius
        {
            get => cornerradius;
            set { _SetCornerRadius(value); }
        }

        protected void _SetIsReadonly(bool value)
        {
            // Notifies with the property name IsReadOnly, so listeners matching the property name
            // see this change.
            IvProp0("IsReadOnly");
            isreadonly = value;
            IvProp1("IsReadOnly");
        }
        protected void _SetBorderThickness(int value)
        {
            IvProp0("BorderThickness");
            borderthickness = value;
            IvProp1("BorderThickness");
        }
        protected void _SetCornerRadius(int value)
        {
            IvProp0("CornerRadius");
            cornerradius = value;
            IvProp1("CornerRadius");
        }

        public override IUDVObject Create() => new UDVTextBox();

        /// <summary>
        /// Copies border thickness, corner radius and a clone of TextLayout, but not IsReadOnly. A
        /// source that is not a UDVTextBox contributes only its base part.
        /// </summary>
        public override void LoadCommon(IUDVObject _that)
        {
            base.LoadCommon(_that);

            if (!(_that is UDVTextBox))
                { return; }
            UDVTextBox that = (UDVTextBox)_that;

            BorderThickness = that.BorderThickness;
            CornerRadius = that.CornerRadius;
            TextLayout = (that.TextLayout as IUDVObject)?.Clone() as IUDVText;
        }
        /// <summary>
        /// IsReadOnly is copied only here, so calling LoadCommon alone leaves it unchanged.
        /// </summary>
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);

            if (!(_that is UDVTextBox))
                { return; }
            UDVTextBox that = (UDVTextBox)_that;

            IsReadOnly = that.IsReadOnly;
        }

        /// <summary>
        /// Only IsReadOnly uses a type-prefixed key. The layout keys are the same strings
        /// UDVComboBox counts under, so both types add to the same tallies.
        /// </summary>
        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);

            fs.PropCountUp<bool>("UDVTextBox.IsReadOnly", IsReadOnly);
            fs.PropCountUp<int>("BorderThickness", BorderThickness);
            fs.PropCountUp<int>("CornerRadius", CornerRadius);

            if (TextLayout != null)
            {
                fs.PropCountUp<Thickness>("Margin", TextLayout.Margin);
                fs.PropCountUp<VerticalAlignment>("VerticalAlignment", TextLayout.VerticalAlignment);
                fs.PropCountUp<HorizontalAlignment>("HorizontalAlignment", TextLayout.HorizontalAlignment);
            }
        }
        /// <summary>
        /// Each attribute is written only when it differs from fs.PropMostlyOften for its key. For
        /// example, if that lookup gives false, only read-only boxes write IsReadOnly.
        /// </summary>
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);

            QConverter_Thickness tcQConverter_Thickness = new QConverter_Thickness();

            if (IsReadOnly != fs.PropMostlyOften<bool>("UDVTextBox.IsReadOnly"))
                { xe.SetB(nameof(IsReadOnly), IsReadOnly); }
            if (BorderThickness != fs.PropMostlyOften<int>("BorderThickness"))
                { xe.SetI(nameof(BorderThickness), BorderThickness); }
            if (CornerRadius != fs.PropMostlyOften<int>("CornerRadius"))
                { xe.SetI(nameof(CornerRadius), CornerRadius); }

            if (TextLayout != null)
            {
                // The element is written even when it is empty, since Load creates a layout only
                // when the element exists.
                XElement tcXE = xe.AddC(nameof(TextLayout));
                if (TextLayout.Margin != fs.PropMostlyOften<Thickness>("Margin"))
                    { tcXE.SetV("Margin", tcQConverter_Thickness.ToTarget(TextLayout.Margin)); }
                if (TextLayout.VerticalAlignment != fs.PropMostlyOften<VerticalAlignment>("VerticalAlignment"))
                    { tcXE.SetV(nameof(VerticalAlignment), TextLayout.VerticalAlignment.ToString()); }
                if (TextLayout.HorizontalAlignment != fs.PropMostlyOften<HorizontalAlignment>("HorizontalAlignment"))
                    { tcXE.SetV(nameof(HorizontalAlignment), TextLayout.HorizontalAlignment.ToString()); }
            }
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);

            // IsReadOnly, BorderThickness and CornerRadius are seeded from the most common value,
            // so an omitted attribute takes that value.
            IsReadOnly = fs.PropMostlyOften<bool>("UDVTextBox.IsReadOnly");
            BorderThickness = fs.PropMostlyOften<int>("BorderThickness");
            CornerRadius = fs.PropMostlyOften<int>("CornerRadius");

            // Parse failures are swallowed, so a malformed value such as CornerRadius="abc" leaves
            // the seeded value in place. bool.Parse accepts true or false in any letter case.
            foreach (XAttribute tcXA in xe.Attributes())
            {
                switch (tcXA.Name.LocalName)
                {
                case "IsReadOnly":
                    try { IsReadOnly = bool.Parse(tcXA.Value); } catch (Exception) {}
                    break;
                case "BorderThickness":
                    try { BorderThickness = int.Parse(tcXA.Value); } catch (Exception) {}
                    break;
                case "CornerRadius":
                    try { CornerRadius = int.Parse(tcXA.Value); } catch (Exception) {}
                    break;
                }
            }
            // TextLayout is replaced only when a TextLayout element exists; without one it keeps
            // its previous value, which may be null.
            foreach (XElement tcXE in xe.Elements())
            {
                if (tcXE.Name.LocalName == "TextLayout")
                {
                    UDVText tcText = new UDVText();
                    tcText.Load(fs, tcXE);
                    TextLayout = tcText;
                }
            }
        }
    }
}
