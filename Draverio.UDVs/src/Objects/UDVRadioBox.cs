/*
 * Describes a radio button element that maps to a WPF RadioButton, with its checked state held as
 * an IUDVValue<bool> that starts as a false UDVValue. Load(IUDVObject) clones this state from
 * another radio box. Save writes the state's string form to a Binding attribute, and Load parses
 * it back with UDVValue<bool>.Parse.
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
    public class UDVRadioBox : UDVContentControl, IUDVRadioBox
    {
         
        protected IUDVValue<bool> value;


        public UDVRadioBox()
        {
            this.Value = new UDVValue<bool>() { Value = false };
            Combined = true;
        }
         
        public override Type WpfTargetType
        {
            get { return typeof(System.Windows.Controls.RadioButton); }
        }

        public IUDVValue<bool> Value
        {
            get { return this.value; }
            set { this._SetValue(value); }
        }

        /// <summary>
        /// This setter is virtual so subclasses can change how a new value is stored; IvProp0 and
        /// IvProp1 bracket the field write.
        /// </summary>
        protected virtual void _SetValue(IUDVValue<bool> value) { IvProp0("Value"); this.value = value; IvProp1("Value"); }
         
        public override IUDVObject Create() { return new UDVRadioBox(); }
         
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            if (!(_that is UDVRadioBox)) return;
            UDVRadioBox that = (UDVRadioBox)_that;
            this.Value = that.Value?.Clone();
        }
         
        public override void Save(Draverio.UDVs.Files.UDVFileStored fs, XElement xe)
        {
            var convBrush = new QConverter_Brush();
             
            base.Save(fs, xe);
             
            // A null value is passed as null; Load gets the value back only through
            // UDVValue<bool>.Parse of this attribute.
            xe.SetV("Binding", this.value?.ToString());
        }
         
        public override void Load(Draverio.UDVs.Files.UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            this.Value = UDVValue<bool>.Parse(xe.GetV("Binding"));
        } 
    }
}
