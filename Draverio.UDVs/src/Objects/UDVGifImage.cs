/*
 * Describes an image object for the designer (a WPF Image, per WpfTargetType) with a file name,
 * padding, stretch mode and stretch direction. Instances can be copied from another object,
 * written to XML and read back. Counter registers padding, stretch and direction with the
 * UDVFileStored, and Save omits any attribute equal to what fs.PropMostlyOften returns for it.
 * File Load starts from those same PropMostlyOften values and overrides them with whatever
 * attributes are present, so saving and loading must see matching tallies.
 */
using Draverio.Common;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVGifImage : UDVObject, IUDVGifImage
    {
        private string filename;
        private System.Windows.Thickness padding;
        /// <summary>
        /// Fill and Both are the values a new instance holds until a Load overwrites them.
        /// </summary>
        private System.Windows.Media.Stretch stretch = System.Windows.Media.Stretch.Fill;
        private System.Windows.Controls.StretchDirection stretchdirection = System.Windows.Controls.StretchDirection.Both;

        public override Type WpfTargetType
        {
            get { return typeof(System.Windows.Controls.Image); }
        }

        public string Filename
        {
            get { return filename; }
            set
            {
                // Every setter in this class wraps the assignment between IvProp0 and IvProp1 with
                // the property's name; keep that pair when adding properties.
                IvProp0("Filename");
                filename = value;
                IvProp1("Filename");
            }
        }

        public System.Windows.Thickness Padding
        {
            get { return padding; }
            set
            {
                IvProp0("Padding");
                padding = value;
                IvProp1("Padding");
            }
        }

        public System.Windows.Media.Stretch Stretch
        {
            get { return stretch; }
            set
            {
                IvProp0("Stretch");
                stretch = value;
                IvProp1("Stretch");
            }
        }
        public System.Windows.Controls.StretchDirection StretchDirection
        {
            get { return stretchdirection; }
            set
            {
                IvProp0("StretchDirection");
                stretchdirection = value;
                IvProp1("StretchDirection");
            }
        }

        public override void Load(IUDVObject _that)
        {
            base.Load(_that);

            // Only a UDVGifImage source supplies these four values; any other object type
            // contributes just the base state.
            if (_that is UDVGifImage)
            {
                var that = (UDVGifImage)_that;
                Filename = that.Filename;
                Padding = that.Padding;
                Stretch = that.Stretch;
                StretchDirection = that.StretchDirection;
            }
        }

        public override IUDVObject Create()
        {
            return new UDVGifImage();
        }

        /// <summary>
        /// Filename is not tallied here because Save writes it unconditionally.
        /// </summary>
        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);

            fs.PropCountUp("Padding", Padding);
            fs.PropCountUp("Stretch", Stretch);
            fs.PropCountUp("StretchDirection", StretchDirection);
        }
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            xe.SetV("Filename", Filename);
            // When Padding equals the PropMostlyOften value, no attribute is written, and Load
            // later restores that value from the same source instead.
            if(Padding!=fs.PropMostlyOften<System.Windows.Thickness>("Padding"))
            xe.SetV("Padding", Padding.ToString());
            if(Stretch!=fs.PropMostlyOften<System.Windows.Media.Stretch>("Stretch"))
            xe.SetV("Stretch", Stretch.ToString());
            if(StretchDirection!=fs.PropMostlyOften<System.Windows.Controls.StretchDirection>("StretchDirection"))
            xe.SetV("StretchDirection", StretchDirection.ToString());
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            // Parses the Padding text, which Save produced with Thickness.ToString.
            var padding_c = new Common.Converters.Objects.QConverter_Thickness();
            // These values must be assigned before the attribute loop; otherwise they would
            // overwrite the values read from the element.
            Padding = fs.PropMostlyOften<System.Windows.Thickness>("Padding");
            Stretch = fs.PropMostlyOften<System.Windows.Media.Stretch>("Stretch");
            StretchDirection = fs.PropMostlyOften<System.Windows.Controls.StretchDirection>("StretchDirection");
            foreach (var xa in xe.Attributes())
                switch (xa.Name.LocalName)
                {
                    // If there is no Filename attribute, the property keeps whatever value it
                    // already had.
                    case "Filename":
                        Filename = xa.Value;
                        break;
                    case "Padding":
                        Padding = padding_c.ToSource(xa.Value);
                        break;
                    case "Stretch":
                        // Save writes enum names through ToString, which Enum.Parse reads back; an
                        // unknown name makes Enum.Parse throw ArgumentException.
                        Stretch =(System.Windows.Media.Stretch)Enum.Parse( typeof(System.Windows.Media.Stretch),xa.Value);
                        break;
                    case "StretchDirection":
                        StretchDirection = (System.Windows.Controls.StretchDirection)Enum.Parse(typeof(System.Windows.Controls.StretchDirection), xa.Value);
                        break;
                }
        }
    }
}
