/*
 * Holds one threshold alarm rule that compares a monitored reading with a limit value. The limit
 * can be replaced whole through UDVLimit or edited as text through Limit, and both raise change
 * notifications. Save and Load(XElement) store the level and the limit as attributes. Alert uses
 * the hasalerted flag it shares with the base class, so it returns true only on the call where the
 * condition first becomes true.
 */
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.UDVs.Alerts
{
    /// <summary>
    /// 表示UDVCmpAlertCmpItem：用于报警的对比对
    /// </summary>
    public class UDVCmpAlertCmpItem : UDVCmpAlertItem, IUDVCmpAlertCmpItem
    {
        #region IUDVCmpAlertItem

        /// <summary>
        /// 枚举
        /// </summary>
        private IUDVCmpAlertCmpItemType type;
        /// <summary>
        /// A null level is accepted: Alert then never flags and Save leaves out the Type attribute.
        /// A new rule starts with a short controller limit whose text is "0".
        /// </summary>
        public UDVCmpAlertCmpItem(IUDVCmpAlertCmpItemType _type)
        {
            type = _type;
            udvlimit = new UDVPlcValue<short>();
            ((IUDVPlcValue)this.udvlimit).PlcValue.Text = "0";
        }
        public IUDVCmpAlertCmpItemType Type { get { return type; } }

        #region UDVLimit

        private IUDVValue udvlimit;
        /// <summary>
        /// Setting this also raises Limit, because Limit reads its text from the object held here.
        /// </summary>
        public IUDVValue UDVLimit
        {
            get
            {
                return udvlimit;
            }
            set
            {
                udvlimit = value;
                IvProp("UDVLimit");
                IvProp("Limit"); //UDVLimit包含关系
            }
        }
        public string Limit
        {
            get
            {
                if (udvlimit is IUDVPlcValue)
                    return ((IUDVPlcValue)udvlimit).PlcValue.ShowName;
                return string.Empty;
            }
            set
            {
                var plc = udvlimit as IUDVPlcValue;
                // A null or non-controller limit is replaced through UDVLimit, which already
                // raises both notifications, so the setter returns before raising Limit again.
                if (plc == null)
                {
                    plc = new UDVPlcValue<ushort>();
                    plc.PlcValue.Text = value;
                    UDVLimit = plc;
                    return;
                }
                else
                    plc.PlcValue.Text = value;
                IvProp("Limit");
            }
        }

        #endregion

        #endregion

        #region IUDVAlertItemBase

        /// <summary>
        /// xml节点名
        /// </summary>
        public override string XName { get { return "Cmp"; } }

        /// <summary>
        /// 新建对象
        /// <para>工厂方法模式</para>
        /// </summary>
        public override UDVCmpAlertItem Create()
        {
            return new UDVCmpAlertCmpItem(this.Type);
        }
        /// <summary>
        /// 复制另一个对象Load到这里
        /// <para>外观/装饰模式</para>
        /// </summary>
        public override void Load(UDVCmpAlertItem _that)
        {
            base.Load(_that);

            if (_that is UDVCmpAlertCmpItem)
            {
                UDVCmpAlertCmpItem that = (UDVCmpAlertCmpItem)_that;
                // Takes a clone of the other rule's limit, or null if it has none. Type is not
                // copied, and another subclass copies only base state.
                UDVLimit = that.UDVLimit?.Clone();
            }
        }
        /// <summary>
        /// 保存设置
        /// <para>外观/装饰模式</para>
        /// </summary>
        public override void Save(XElement xe)
        {
            base.Save(xe);

            // Each attribute is left out when its member is null; Limit is read back by
            // ParseWithTypeUnknown in Load(XElement).
            if (Type != null)
                xe.SetV("Type", Type.E.ToString());
            if (UDVLimit != null)
                xe.SetV("Limit", UDVValue.ToStringWithTypeUnknown(UDVLimit));
        }
        /// <summary>
        /// 读取设置
        /// <para>外观/装饰模式</para>
        /// </summary>
        public override void Load(XElement xe)
        {
            base.Load(xe);

            // A missing Type attribute leaves LowLow, and an unparsable one leaves the enum
            // default that Enum.TryParse writes on failure.
            var etype = Enum_UDVCmpAlertCmpItemType.LowLow;
            foreach (var i in xe.Attributes())
            {
                switch (i.Name.LocalName)
                {
                    case "Type":
                        Enum.TryParse(i.Value, out etype);
                        break;
                    case "Limit":
                        // A missing Limit attribute keeps the current limit, such as the
                        // constructor's "0".
                        this.UDVLimit = UDVValue.ParseWithTypeUnknown(i.Value);
                        break;
                }
            }

            // Resolves to the shared instance in the list; a value with no entry there gives a
            // null Type.
            type = UDVCmpAlertCmpItemType.List.FirstOrDefault(_type => _type.E == etype);
        }

        /// <summary>
        /// 报警项中所有非null的UDV，使用委托方法action操作
        /// </summary>
        public override void ForEachValue(Action<IUDVValue> action)
        {
            // Visits the reading, then the limit, skipping nulls; a null action does nothing.
            if (Getter != null && action != null)
                action(Getter);
            if (udvlimit != null && action != null)
                action(udvlimit);
        }

        /// <summary>
        /// 报警判断
        /// <para>此处使用装饰器模式+模板方法模式</para>
        /// </summary>
        public override bool Alert()
        {
            if (Getter == null)
                return false;
            if (udvlimit == null)
                return false;

            var v1 = Getter.Value;
            var v2 = udvlimit.Value;

            var flag = false;

            if (v1 is IComparable)
            {
                // CompareTo gets the limit as an object; if the limit's runtime type differs from
                // the reading's (the constructor makes a short limit, the Limit setter a ushort
                // one), both are compared as double instead.
                int dcmp;
                if (v2 != null && v1.GetType() != v2.GetType() && v1 is IConvertible && v2 is IConvertible)
                    dcmp = Convert.ToDouble(v1).CompareTo(Convert.ToDouble(v2));
                else
                    dcmp = ((IComparable)v1).CompareTo(v2);
                // Low levels flag at or below the limit, high levels at or above it. A reading of
                // 12 against a limit of 10 gives dcmp 1, so High flags and Low does not.
                if (Type?.E == Enum_UDVCmpAlertCmpItemType.LowLow ||
                    Type?.E == Enum_UDVCmpAlertCmpItemType.Low)
                    flag = dcmp <= 0;
                else if (Type?.E == Enum_UDVCmpAlertCmpItemType.High ||
                    Type?.E == Enum_UDVCmpAlertCmpItemType.HighHigh)
                    flag = dcmp >= 0;
            }

            // For conditions false, true, true, false, true, the calls return false, true, false,
            // false, true, because hasalerted keeps the previous condition.
            var ret = !hasalerted && flag;
            hasalerted = flag;
            return ret;
        }

        #endregion
    }
}
