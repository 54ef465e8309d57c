/*
 * Describes a check box element that maps to a WPF CheckBox, with its state held as an
 * IUDVValue<bool> that starts as a false UDVValue. Load(IUDVObject) clones the value from another
 * check box. Save persists the value's string form in a Binding attribute, and Load parses it back
 * with UDVValue<bool>.Parse.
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
    public class UDVCheckBox : UDVContentControl, IUDVCheckBox
    {
         
        protected IUDVValue<bool> value;


        public UDVCheckBox()
        {
            this.Value = new UDVValue<bool>() { Value = false };
            Combined = true;
        }
         
        public override Type WpfTargetType
        {
            get { return typeof(System.Windows.Controls.CheckBox); }
        }

        public IUDVValue<bool> Value
        {
            get { return this.value; }
            set { this._SetValue(value); }
        }

        /// <summary>
        /// This setter is virtual, so a subclass can change how a new value is stored; IvProp0 and
        /// IvProp1 bracket the write.
        /// </summary>
        protected virtual void _SetValue(IUDVValue<bool> value) { IvProp0("Value"); this.value = value; IvProp1("Value"); }

        public override IUDVObject Create() { return new UDVCheckBox(); }

        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            if (!(_that is UDVCheckBox)) return;
            UDVCheckBox that = (UDVCheckBox)_that;
            this.Value = that.Value?.Clone();
        }

        public override void Save(Draverio.UDVs.Files.UDVFileStored fs, XElement xe)
        {
            var convBrush = new QConverter_Brush();
            base.Save(fs, xe); 
            // Binding is written on every save rather than compared against a shared store value,
            // and Load always reparses it.
            xe.SetV("Binding", this.value?.ToString());
        } 

        public override void Load(Draverio.UDVs.Files.UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            this.Value = UDVValue<bool>.Parse(xe.GetV("Binding"));
        }
    }
}
