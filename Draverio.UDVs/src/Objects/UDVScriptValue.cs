/*
 * Holds the names of a getter script and a setter script as a value whose own Value is never
 * stored. Equals compares both names and treats null as its own distinct value. The hash XORs the
 * hashes of whichever names are non-null, so equal objects hash alike. Setting either name raises
 * PropertyChanged with that property's name. Clone builds the new instance through those same
 * setters.
 */
using Draverio.Common.UDVs.Objects;
using System;
using System.ComponentModel;

namespace Draverio.UDVs.Objects
{
    public class UDVScriptValue<T>
        : IUDVScriptValue<T>
    {
        #region フィールド
        /// <summary>
        /// The names start as empty strings, but the setters accept null, which Equals and
        /// GetHashCode both handle.
        /// </summary>
        string gettername = string.Empty;
        string settername = string.Empty;
        #endregion

        #region オブジェクトメソッド
        public override string
            ToString()
        {
            return string.Format("{{script {0},Setter={1}}}", GetterName, SetterName);
        }
        public override bool
            Equals(object obj)
        {
            if (obj == null) { return false; }
            if (obj.GetType() != GetType()) { return false; }
            var o = (UDVScriptValue<T>)obj;

            // The comparison is null-aware: two null names match, a null and a non-null name
            // differ, and two non-null names are compared with string.Equals, which is ordinal and
            // case-sensitive. The setter name below follows the same rules.
            if (gettername == null && o.gettername != null)
            {
                return false;
            }
            if (gettername != null && o.gettername == null)
            {
                return false;
            }
            if (gettername != null && o.gettername != null)
            {
                if (!gettername.Equals(o.gettername))
                {
                    return false;
                }
            }
            if (settername == null && o.settername != null)
            {
                return false;
            }
            if (settername != null && o.settername == null)
            {
                return false;
            }
            if (settername != null && o.settername != null)
            {
                if (!settername.Equals(o.settername))
                {
                    return false;
                }
            }

            return true;
        }
        public override int
            GetHashCode()
        {
            int code = 0;

            // A null name leaves code unchanged, so objects whose names are both null hash to 0.
            if (gettername != null)
            {
                code = code ^ gettername.GetHashCode();
            }
            if (settername != null)
            {
                code = code ^ settername.GetHashCode();
            }

            return code;
        }
        #endregion

        #region プロパティ

        public string
            GetterName
        {
            get
            {
                return gettername;
            }
            set
            {
                gettername = value;
                IvProp("GetterName");
            }
        }
        public string
            SetterName
        {
            get
            {
                return settername;
            }
            set
            {
                settername = value;
                IvProp("SetterName");
            }
        }
        #endregion

        #region IUDVValue<T>関連
        public T
            Value
        {
            get
            {
                // No value is held here: reads return default(T), for example 0 for int or null
                // for a reference type, and writes are dropped.
                return default(T);
            }
            set
            {
                ;
            }
        }
        object
            IUDVValue.Value
        {
            get
            {
                return this.Value;
            }
            set
            {
                // The cast throws InvalidCastException when value is not a T. It throws
                // NullReferenceException when value is null and T is a non-nullable value type.
                this.Value = (T)value;
            }
        }
        #endregion

        #region 通知の仕組み
        public event PropertyChangedEventHandler
            PropertyChanged;
        protected void
            IvProp(string name)
        {
            // The null-conditional call does nothing when no handler is subscribed.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        #region IUDVScriptValue<T>のメソッド
        public IUDVValue<T>
            Clone()
        {
            // Copying through the properties raises PropertyChanged on the new object before
            // anyone can subscribe. Handlers on this instance are not copied.
            return new UDVScriptValue<T>()
            {
                GetterName = GetterName,
                SetterName = SetterName,
            };
        }
        IUDVValue
            IUDVValue.Clone()
        {
            return this.Clone();
        }
        #endregion
    }
}
