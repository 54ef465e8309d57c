/*
 * Holds one alarm rule that fires when a monitored reading equals a set value. The set value is
 * edited whole through UDVCompare or as text through Compare, and both notify. Type only labels
 * the rule as one of four slots: it is saved, loaded and passed on by Create, but Alert ignores
 * it. Alert reports only the first call of each matching stretch, using the base class's
 * hasalerted flag.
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
    /// 表示UDVCmpAlertValItem：用于报警的对比对
    /// </summary>
    public class UDVCmpAlertValItem : UDVCmpAlertItem, IUDVCmpAlertValItem
    {
        #region IUDVCmpAlertValItem

        /// <summary>
        /// 枚举
        /// </summary>
        private IUDVCmpAlertValItemType type;
        /// <summary>
        /// A null Type is accepted, and Save then leaves out the Type attribute. A new rule starts
        /// with a short controller set value whose text is "0".
        /// </summary>
        public UDVCmpAlertValItem(IUDVCmpAlertValItemType _type)
        {
            type = _type;
            udvcompare = new UDVPlcValue<short>();
            ((IUDVPlcValue)this.udvcompare).PlcValue.Text = "0";
        }
        public IUDVCmpAlertValItemType Type { get { return type; } }

        #region UDVCompare

        private IUDVValue udvcompare;
        /// <summary>
        /// Setting this also raises Compare, because Compare reads its text from the object held
        /// here.
        /// </summary>
        public IUDVValue UDVCompare
        {
            get
            {
                return udvcompare;
            }
            set
            {
                udvcompare = value;
                IvProp("UDVCompare");
                IvProp("Compare"); //UDVCompare包含关系
            }
        }
        public string Compare
        {
            get
            {
                if (udvcompare is IUDVPlcValue)
                    return ((IUDVPlcValue)udvcompare).PlcValue.ShowName;
                return string.Empty;
            }
            set
            {
                // A null or non-controller set value is replaced by a new short value; assigning
                // through UDVCompare raises both notifications, hence the early return.
                var plc = udvcompare as IUDVPlcValue;
                if (plc == null)
                {
                    plc = new UDVPlcValue<short>();
                    plc.PlcValue.Text = value;
                    UDVCompare = plc;
                    return;
                }
                else
                    plc.PlcValue.Text = value;
                IvProp("Compare");
            }
        }

        #endregion

        #endregion

        #region IUDVAlertItemBase

        /// <summary>
        /// xml节点名
        /// </summary>
        public override string XName { get { return "Val"; } }

        /// <summary>
        /// 新建对象
        /// <para>工厂方法模式</para>
        /// </summary>
        public override UDVCmpAlertItem Create()
        {
            // Only the slot carries over; the set value starts at the constructor's default.
            return new UDVCmpAlertValItem(this.Type);
        }
        /// <summary>
        /// 复制另一个对象Load到这里
        /// <para>外观/装饰模式</para>
        /// </summary>
        public override void Load(UDVCmpAlertItem _that)
        {
            base.Load(_that);

            if (_that is UDVCmpAlertValItem)
            {
                UDVCmpAlertValItem that = (UDVCmpAlertValItem)_that;
                // Takes a clone of the other rule's set value, or null if it has none. Type is not
                // copied, and another subclass copies only base state.
                UDVCompare = that.UDVCompare?.Clone();
            }
        }
        /// <summary>
        /// 保存设置
        /// <para>外观/装饰模式</para>
        /// </summary>
        public override void Save(XElement xe)
        {
            base.Save(xe);

            if (Type != null)
                xe.SetV("Type", Type.E.ToString());
            // Each attribute is left out when its member is null; Compare is read back by
            // ParseWithTypeUnknown in Load(XElement).
            if (UDVCompare != null)
                xe.SetV("Compare", UDVValue.ToStringWithTypeUnknown(UDVCompare));
        }
        /// <summary>
        /// 读取设置
        /// <para>外观/装饰模式</para>
        /// </summary>
        public override void Load(XElement xe)
        {
            base.Load(xe);

            // A missing Type attribute leaves Value1, and an unparsable one leaves the enum
            // default that Enum.TryParse writes on failure.
            var etype = Enum_UDVCmpAlertValItemType.Value1;
            foreach (var i in xe.Attributes())
            {
                switch (i.Name.LocalName)
                {
                    case "Type":
                        Enum.TryParse(i.Value, out etype);
                        break;
                    case "Compare":
                        this.UDVCompare = UDVValue.ParseWithTypeUnknown(i.Value);
                        break;
                }
            }

            // A value with no entry in UDVCmpAlertValItemType.List leaves Type null.
            type = UDVCmpAlertValItemType.List.FirstOrDefault(_type => _type.E == etype);
        }

        /// <summary>
        /// 报警项中所有非null的UDV，使用委托方法action操作
        /// </summary>
        public override void ForEachValue(Action<IUDVValue> action)
        {
            // Visits the reading, then the set value, skipping nulls and ignoring a null action.
            if (Getter != null && action != null)
                action(Getter);
            if (udvcompare != null && action != null)
                action(udvcompare);
        }

        /// <summary>
        /// 报警判断
        /// <para>此处使用装饰器模式+模板方法模式</para>
        /// </summary>
        public override bool Alert()
        {
            if (Getter == null)
                return false;
            if (udvcompare == null)
                return false;

            // object.Equals needs the same runtime type: a boxed short 3 matches a short 3 but not
            // an int 3. Two null values count as a match.
            var flag = object.Equals(Getter.Value, udvcompare.Value);
            // Returns true only where a match begins: matches true, true, false, true give true,
            // false, false, true.
            var ret = !hasalerted && flag;
            hasalerted = flag;
            return ret;
        }

        #endregion
    }
}
