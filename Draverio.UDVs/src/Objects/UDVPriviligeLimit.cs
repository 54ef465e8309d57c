/*
 * Holds a set of allowed integer levels and a password-release flag as one value object. Equality
 * and hashing compare the set contents without regard to order, and ToString folds the levels into
 * a hex bitmask. Clone copies the list, so a copy and its source can change separately. Only
 * CanPasswordRelease raises PropertyChanged; changes made through Alloweds raise nothing.
 */
using Draverio.Common.UDVs.Objects;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVPriviligeLimit
        : IUDVPriviligeLimit
    {

        #region フィールド
        /// <summary>
        /// Alloweds hands out this list itself, so callers edit it in place; Clone gives each copy
        /// a list of its own.
        /// </summary>
        List<int> alloweds = new List<int>();
        bool canpasswordrelease;
        #endregion

        #region オブジェクトメソッド
        public override string
            ToString()
        {
            uint priv = 0;
            foreach (var i in alloweds)
            {
                // Level i sets bit i-1, so levels {1,3} give 1|4 = 5, which prints as {privilige
                // 5,...}.
                priv = priv | (uint)(1 << (i - 1));
            }

            return string.Format("{{privilige {0:X},PasswordRelease={1}}}", priv, CanPasswordRelease);
        }
        public override bool
            Equals(object obj)
        {
            if (obj == null) { return false; }
            if (obj.GetType() != GetType()) { return false; }
            var o = (UDVPriviligeLimit)obj;

            // The counts must match before the containment check, so a list with one extra entry
            // is not equal.
            if (alloweds.Count() != o.alloweds.Count())
            {
                return false;
            }
            foreach (var i in alloweds)
            {
                if (!o.alloweds.Contains(i)) { return false; }
            }
            if (canpasswordrelease != o.canpasswordrelease)
            {
                return false;
            }

            return true;
        }
        public override int
            GetHashCode()
        {
            int code = 0;
            // Distinct plus ascending order makes the hash independent of list order: {3,1} gives
            // 0^1=1, then (1<<4)^3=19, then XOR with true's hash 1 gives 18.
            foreach (var i in alloweds.Distinct().OrderBy(x => x))
            {
                code = code << 4;
                code = code ^ i.GetHashCode();
            }
            code = code ^ canpasswordrelease.GetHashCode();

            return code;
        }
        #endregion

        #region プロパティ

        public IList<int>
            Alloweds
        {
            get
            {
                return alloweds;
            }
        }
        public bool
            CanPasswordRelease
        {
            get
            {
                return canpasswordrelease;
            }
            set
            {
                canpasswordrelease = value;
                IvProp("CanPasswordRelease");
            }
        }
        #endregion

        #region IUDVValue<bool>
        public bool
            Value
        {
            get
            {
                // This object holds no bool value: reads return false and writes are discarded.
                return false;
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
                // The unboxing cast throws InvalidCastException when the object is not a bool.
                this.Value = (bool)value;
            }
        }
        #endregion

        #region 通知の仕組み
        public event PropertyChangedEventHandler
            PropertyChanged;
        protected void
            IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        #region IUDVPriviligeLimitのメソッド
        public IUDVValue<bool>
            Clone()
        {
            // ToList builds a separate list; handlers subscribed to PropertyChanged here are not
            // carried over to the copy.
            return new UDVPriviligeLimit()
            {
                alloweds = alloweds.ToList(),
                canpasswordrelease = canpasswordrelease,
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
