/*
 * Implements a bit alert item that reads a boolean through a PLC-backed value and fires only on a
 * false-to-true transition. The Getter string is the persisted form of that value. Save writes it,
 * and the XML Load feeds it back through the Getter setter. Alert keeps the inherited hasalerted
 * flag as state between calls.
 */
using System;
using System.Xml.Linq;

using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Objects;

using Draverio.UDVs.Objects;

namespace Draverio.UDVs.Alerts
{
    /// <summary>
    /// 位提示项
    /// </summary>
    public class UDVBitAlertBitItem : UDVBitAlertItem, IUDVBitAlertBitItem
    {
        protected IUDVValue<bool> udvgetter = new UDVPlcValue<bool>();

        #region 属性

        /// <summary>
        /// 获取器
        /// </summary>
        public IUDVValue<bool> UDVGetter
        {
            get => udvgetter;
            // Both notifications are raised because Getter is derived from this value.
            set { udvgetter = value; IvProp("UDVGetter"); IvProp("Getter"); }
        }

        /// <summary>
        /// 变量对象
        /// </summary>
        public string Getter
        {
            // Yields an empty string when the getter is null or is not a PLC value.
            get => udvgetter is IUDVPlcValue puv ? puv.PlcValue.ShowName : string.Empty;
            set
            {
                if (udvgetter is IUDVPlcValue<bool> uv)
                {
                    uv.PlcValue.Text = value;
                    IvProp("Getter");
                    return;
                }
                // When the current getter is not a bool PLC value (for example null), it is
                // replaced through UDVGetter, so both notifications fire.
                var nv = new UDVPlcValue<bool>(); nv.PlcValue.Text = value; UDVGetter = nv;
            }
        }

        /// <summary>
        /// 类型名称
        /// </summary>
        public override string XName => "Bit";

        #endregion

        #region 方法
        /// <summary> 
        /// 获取同类型实例
        /// </summary>
        public override UDVBitAlertItem Create() => new UDVBitAlertBitItem();
        /// <summary> 
        /// 加载实例对象数据
        /// </summary>
        /// <param name="_that"> 要被加载的实例对象 </param>
        public override void Load(UDVBitAlertItem _that)
        {
            base.Load(_that);
            if (!(_that is UDVBitAlertBitItem uv)) return;
            // Cloning keeps the two items from sharing one getter; a null source getter leaves
            // this item with null.
            UDVGetter = uv.UDVGetter?.Clone();
        }

        /// <summary>
        /// 存储自身值到节点中
        /// </summary>
        /// <param name="xe"> 被存储的节点 </param>
        public override void Save(System.Xml.Linq.XElement xe)
        {
            base.Save(xe);
            xe.SetV("Getter", Getter.ToString());
        }

        /// <summary>
        /// 从节点中加载值到自身
        /// </summary>
        /// <param name="xe"> 被加载的节点 </param>
        public override void Load(System.Xml.Linq.XElement xe)
        {
            base.Load(xe);
            Getter = xe.GetV("Getter");
        }

        /// <summary>
        /// 通知器引用
        /// </summary>
        /// <param name="action"> 通知器处理函数 </param>
        public override void ForEachValue(Action<IUDVValue> action)
        {
            if (udvgetter != null && action != null) action(udvgetter);
        }

        /// <summary>
        /// 触发提示项
        /// </summary>
        /// <returns> 返回是否触发警告 </returns>
        public override bool Alert()
        {
            // With no getter, there is no alert and hasalerted stays unchanged.
            if (udvgetter == null) return false;
            bool gv = udvgetter.Value;
            // Readings false, true, true, false, true return false, true, false, false, true: one
            // alert per rising edge.
            bool ov = !hasalerted && gv; hasalerted = gv;
            return ov;
        }
        #endregion

    }
}
