/*
 * Copies one value of type T into another: Invoke reads Getter and assigns the result to Setter's
 * Value. Both ends are saved as attribute text via ToString and rebuilt by UDVValue<T>.Parse. The
 * DataType attribute carrying the name of T is written but not read back here.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// 改变值动作。
    /// </summary>
    public class UDVSetValue<T> : UDVAction, IUDVSetValue<T>
    {
        #region FIELDS

        private Common.UDVs.Objects.IUDVValue<T> setter;

        private Common.UDVs.Objects.IUDVValue<T> getter;

        #endregion FIELDS

        #region INTERFACE

        public override string XName
        {
            get
            {
                return "UDVSetValue";
            }
        }

        public Common.UDVs.Objects.IUDVValue<T> Setter
        {
            get => setter;
            set => setter = value;
        }
        /// <summary>
        /// Gives non-generic access through IUDVSetValue; the as cast turns a value that is not an
        /// IUDVValue&lt;T&gt; into null instead of throwing.
        /// </summary>
        Common.UDVs.Objects.IUDVValue IUDVSetValue.Setter
        {
            get => Setter;
            set => Setter = value as Common.UDVs.Objects.IUDVValue<T>;
        }

        public Common.UDVs.Objects.IUDVValue<T> Getter
        {
            get => getter;
            set => getter = value;
        }
        Common.UDVs.Objects.IUDVValue IUDVSetValue.Getter
        {
            get => Getter;
            set => Getter = value as Common.UDVs.Objects.IUDVValue<T>;
        }

        #endregion INTERFACE

        #region FUNCTION

        /// <summary>
        /// Does nothing unless both ends are set, so a half-loaded action is a no-op.
        /// </summary>
        public override void Invoke()
        {
            if (getter == null)
            {
                return;
            }
            if (setter == null)
            {
                return;
            }

            this.setter.Value = this.getter.Value;
        }

        public override IUDVAction Clone()
        {
            // Calls Clone on each end that is set; an end that is missing stays null in the copy.
            return new UDVSetValue<T>()
            {
                Getter = this.Getter?.Clone(),
                Setter = this.Setter?.Clone()
            };
        }

        public override void Save(XElement xe)
        {
            // typeof(T).Name gives the short type name, for example Double for double.
            xe.SetV("DataType", typeof(T).Name);
            if (this.Setter != null)
            {
                xe.SetV("Setter", this.Setter.ToString());
            }
            if (this.Getter != null)
            {
                xe.SetV("Getter", this.Getter.ToString());
            }
        }

        public override void Load(XElement xe)
        {
            // Attributes other than Getter and Setter, DataType included, are ignored, and a
            // missing one leaves that end as it was.
            foreach (var xa in xe.Attributes())
            {
                switch (xa.Name.LocalName)
                {
                    case "Getter":
                        this.Getter = UDVValue<T>.Parse(xa.Value);
                        break;
                    case "Setter":
                        this.Setter = UDVValue<T>.Parse(xa.Value);
                        break;
                    default:
                        break;
                }
            }
        }

        public override void LoadInstance()
        {
        }

        #endregion FUNCTION
    }
}
