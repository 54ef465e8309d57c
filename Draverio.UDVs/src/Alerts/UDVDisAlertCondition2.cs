/*
 * Adds a second value to a single-value alert condition, used as the upper bound for in-range and
 * out-of-range alerts. Each load and save first lets the base class handle its own state. Then
 * Value1 is copied from another condition, written to XML as a type-tagged string, or parsed back
 * from XML. Alert compares the reading with value0 and value1 through IComparable. Other condition
 * kinds are passed to the base class.
 */
using System;
using System.Xml.Linq;
using Draverio.Common;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;

namespace Draverio.UDVs.Alerts
{
    public class UDVDisAlertCondition2 : UDVDisAlertCondition1, IUDVDisAlertCondition2
    {
        /// <summary>
        /// A new condition starts with a ushort PLC value as its upper bound instead of null.
        /// </summary>
        protected IUDVValue value1 = new UDVPlcValue<ushort>();

        public UDVDisAlertCondition2(Enum_UDVDisAlertCondition _e)
            : base(_e)
        {
        }

        public string ValueName1
        {
            get
            {
                switch (e)
                {
                    case Enum_UDVDisAlertCondition.RangeValue:
                    case Enum_UDVDisAlertCondition.OutOfRangeValue:
                        // The upper-limit label applies only to the two range kinds; every other
                        // kind gets an empty name.
                        return "上限值";
                }
                return string.Empty;
            }
        }

        public override string Message
        {
            get
            {
                switch (e)
                {
                    case Enum_UDVDisAlertCondition.RangeValue:
                        // With value0 10 and value1 20, this reads as an alert for 10 through 20
                        // inclusive.
                        return string.Format("当 X>={0} and X<={1} 时报警",
                            value0, value1);
                    case Enum_UDVDisAlertCondition.OutOfRangeValue:
                        return string.Format("当 X<{0} or X>{1} 时报警",
                            value0, value1);
                }
                return base.Message;
            }
        }

        public IUDVValue Value1
        {
            get
            {
                return value1;
            }
            set
            {
                value1 = value;
                IvProp("Value1");
            }
        }

        public override void Load(IUDVDisAlertCondition _that)
        {
            base.Load(_that);
            // A condition of another type leaves Value1 unchanged; only the base state is taken.
            if (!(_that is UDVDisAlertCondition2))
            {
                return;
            }
            UDVDisAlertCondition2 _x = (UDVDisAlertCondition2)_that;
            // A null source value sets Value1 to null through the null-conditional call.
            Value1 = _x.Value1?.Clone();
        }

        public override void Save(XElement xe)
        {
            base.Save(xe);
            if (Value1 != null)
            {
                xe.SetV("Value1", UDVValue.ToStringWithTypeUnknown(Value1));
            }
        }

        public override void Load(XElement xe)
        {
            base.Load(xe);
            // A parse failure is swallowed, so Value1 keeps whatever it held before this load.
            try
            {
                Value1 = UDVValue.ParseWithTypeUnknown(xe.GetV("Value1"));
            }
            catch (Exception)
            { }
        }

        public override bool Alert(IUDVValue getter)
        {
            if (getter == null)
            {
                return false;
            }
            if (value0 == null)
            {
                return false;
            }
            if (value1 == null)
            {
                return false;
            }
            object _vget = getter.Value;
            object _v0 = value0.Value;
            object _v1 = value1.Value;
            // A reading that is not comparable never alerts, even for kinds the base class would
            // handle.
            if (!(_vget is IComparable))
            {
                return false;
            }
            if (e != Enum_UDVDisAlertCondition.RangeValue
                && e != Enum_UDVDisAlertCondition.OutOfRangeValue)
            {
                return base.Alert(getter);
            }
            int _cmp0 = ((IComparable)_vget).CompareTo(_v0);
            int _cmp1 = ((IComparable)_vget).CompareTo(_v1);
            switch (e)
            {
                case Enum_UDVDisAlertCondition.RangeValue:
                    // With bounds 10 and 20, a reading of 20 gives cmp0 > 0 and cmp1 = 0, so only
                    // RangeValue alerts; a reading of 21 gives cmp1 > 0, so only OutOfRangeValue
                    // alerts.
                    return _cmp0 >= 0 && _cmp1 <= 0;
                case Enum_UDVDisAlertCondition.OutOfRangeValue:
                    return _cmp0 < 0 || _cmp1 > 0;
            }
            return base.Alert(getter);
        }
    }
}
