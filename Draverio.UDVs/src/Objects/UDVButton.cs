/*
 * Describes a button element that maps to a WPF Button and carries an action, a pressed background
 * brush, a hover background brush and an integer ZHeight. Each public setter goes through a
 * protected _Set method that calls IvProp0 and IvProp1 around the field write. Load(IUDVObject)
 * copies another button's values, and Counter feeds the two brushes and ZHeight into the file
 * store. Save writes those three as XML attributes only when they differ from the store's
 * PropMostlyOften value, and keeps the action as a child element. Load(fs, xe) reverses this,
 * starting from the shared values.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using Draverio.UDVs.Medias;


using System;
using Draverio.Common.Converters.Objects;
using System.Xml.Linq;
using System.Windows;
using Draverio.Common.UDVs;
using System.Windows.Media;


namespace Draverio.UDVs.Objects
{
    public class UDVButton : UDVContentControl, IUDVButton
    {
          
        private IUDVAction action;
        /// <summary>
        /// Defaults used until a setter, a copy or a file load replaces them; the Brushes values
        /// are frozen shared instances.
        /// </summary>
        private Brush mousedownbackground = Brushes.Gray;
        private Brush mouseoverbackground = Brushes.White;
        private int zheight = 1;

        public UDVButton()
        {
            Combined = true;
        }
         
        public override Type WpfTargetType
        {
            get { return typeof(System.Windows.Controls.Button); }
        }

        public IUDVAction Action
        {
            get { return this.action; }
            set { this._SetAction(value); }
        }
         
        public Brush MouseDownBackground
        {
            get { return this.mousedownbackground; }
            set { this._SetMouseDownBackground(value); }
        }
         
        public Brush MouseOverBackground
        {
            get { return this.mouseoverbackground; }
            set { this._SetMouseOverBackground(value); }
        }
         
        public int ZHeight
        {
            get { return this.zheight; }
            set { this._SetZHeight(value); }
        }

        /// <summary>
        /// Each setter brackets the assignment with IvProp0 and IvProp1, passing the same property
        /// name, and writes the field even when the value is unchanged.
        /// </summary>
        protected void _SetAction(IUDVAction value) { IvProp0("Action"); this.action = value; IvProp1("Action"); }
        protected void _SetMouseDownBackground(Brush value) { IvProp0("MouseDownBackground"); this.mousedownbackground = value; IvProp1("MouseDownBackground"); }
        protected void _SetMouseOverBackground(Brush value) { IvProp0("MouseOverBackground"); this.mouseoverbackground = value; IvProp1("MouseOverBackground"); }
        protected void _SetZHeight(int value) { IvProp0("ZHeight"); this.zheight = value; IvProp1("ZHeight"); }

         
        public override IUDVObject Create() { return new UDVButton(); }
         
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            // When the source is another object type, only the base part is copied and the
            // button's own fields keep their values.
            if (!(_that is UDVButton)) return;
            UDVButton that = (UDVButton)_that;
            // The action and brushes are cloned so the two buttons do not share instances; a null
            // source value stays null through the ?. operator.
            Action = that.Action?.Clone();
            MouseDownBackground = that.MouseDownBackground?.Clone();
            MouseOverBackground = that.MouseOverBackground?.Clone();
            ZHeight = that.ZHeight;
        }

        public override void Counter(Draverio.UDVs.Files.UDVFileStored fs)
        {
            base.Counter(fs);
            // Brushes are wrapped in UDVEquatableBrush here and in Save, so counting and
            // comparison use the same equality.
            fs.PropCountUp("MouseDownBackground", new UDVEquatableBrush(MouseDownBackground));
            fs.PropCountUp("MouseOverBackground", new UDVEquatableBrush(MouseOverBackground));
            fs.PropCountUp("ZHeight", ZHeight);
        }
         
        public override void Save(UDVFileStored fs, XElement xe)
        {
            var convBrush = new QConverter_Brush();

            base.Save(fs, xe); 
            // Only an action whose runtime type is UDVAction is written, nested as a
            // UDVButton.Action element and then an element named by its XName; Load hands that
            // wrapper element to UDVAction.LoadXml.
            if (this.Action is UDVAction) ((UDVAction)this.Action).Save(xe.AddC("UDVButton.Action").AddC(((UDVAction)this.Action).XName));
            // Save writes an attribute only when the value differs from the shared one. For
            // example, if this ZHeight is 1 and PropMostlyOften returns 1, no ZHeight attribute is
            // written.
            if (!new UDVEquatableBrush(this.MouseDownBackground).Equals(fs.PropMostlyOften<UDVEquatableBrush>("MouseDownBackground"))) xe.SetV("MouseDownBackground", convBrush.ToTarget(this.MouseDownBackground));
            if (!new UDVEquatableBrush(this.MouseOverBackground).Equals(fs.PropMostlyOften<UDVEquatableBrush>("MouseOverBackground"))) xe.SetV("MouseOverBackground", convBrush.ToTarget(this.MouseOverBackground));
            if (this.ZHeight != fs.PropMostlyOften<int>("ZHeight")) xe.SetI("ZHeight", this.ZHeight);
        }

        public override void Load(UDVFileStored fs, XElement xe)
        {
            var convBrush = new QConverter_Brush();
            
            base.Load(fs, xe);
            // Start from the store's shared values so that attributes Save left out come back as
            // those same values; attributes found below then override them.
            this.MouseDownBackground = fs.PropMostlyOften<UDVEquatableBrush>("MouseDownBackground").Brush;
            this.MouseOverBackground = fs.PropMostlyOften<UDVEquatableBrush>("MouseOverBackground").Brush;
            this.ZHeight = fs.PropMostlyOften<int>("ZHeight"); 
            foreach (var xa in xe.Attributes())
            {
                switch (xa.Name.LocalName)
                {
                    case "MouseDownBackground": this.MouseDownBackground = convBrush.ToSource(xa.Value); break;
                    case "MouseOverBackground": this.MouseOverBackground = convBrush.ToSource(xa.Value); break;
                    // An unparsable ZHeight is ignored, which leaves the shared value set above.
                    case "ZHeight": try { this.ZHeight = int.Parse(xa.Value); } catch (Exception) { } break;
                    default: break;
                }
            }
            foreach (var xe1 in xe.Elements())
            {
                // If more than one wrapper element is present, the last one wins.
                if (xe1.Name.LocalName == "UDVButton.Action") this.Action = UDVAction.LoadXml(xe1);
            }
        } 

        public override void LoadInstance()
        {
            base.LoadInstance();
            // The action is prepared after the base instance, and a null action is skipped.
            action?.LoadInstance();
        }
    }
}
