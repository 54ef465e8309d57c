/*
 * Sets a value like its base class, and also keeps a mode E and an argument list Args that are
 * stored in XML next to the base state. Load parses the text of each child element with
 * UDVValue<T>.Parse, and Save writes each argument's ToString as a Value child. Clone clones the
 * getter and setter and copies the mode and the argument array.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVSetValueSp<T> : UDVSetValue<T>, IUDVSetValueSp<T>
    {
        public override string XName { get { return "UDVSetValueSp"; } }

        Enum_UDVSetValueSp e;
        public Enum_UDVSetValueSp E
        {
            get { return e; }
            set { e = value; }
        }
        object[] args = new object[] { };
        public object[] Args
        {
            get { return args; }
            set { args = value; }
        }

        public override IUDVAction Clone()
        {
            return new UDVSetValueSp<T>()
            {
                Getter = this.Getter?.Clone(),
                Setter = this.Setter?.Clone(),
                E =  this.E,
                args = this.args.ToArray(),
            };
        }

        public override void Load(XElement xe)
        {
            base.Load(xe);
            var l = new List<object>();
            try
            {
                // A missing or unknown E value throws, the exception is swallowed, and E keeps its
                // current value.
                this.E = (Enum_UDVSetValueSp)Enum.Parse(typeof(Enum_UDVSetValueSp), xe.GetV("E"));
            }
            catch(Exception)
            {
            }
            // Every child element becomes an argument, whatever its name.
            foreach(var e in xe.Elements())
            {
                l.Add(UDVValue<T>.Parse(e.Value));
            }
            this.args = l.ToArray();
        }
        public override void Save(XElement xe)
        {
            base.Save(xe);
            xe.SetV("E", this.e.ToString());
            // If Args is null, no Value elements are written, so loading the file again gives an
            // empty array.
            if (this.args != null)
            foreach(var o in this.args)
            {
                xe.AddC("Value").SetValue(o.ToString());
            }
        }

        public override void LoadInstance()
        {
            base.LoadInstance();
        }
    }
}
