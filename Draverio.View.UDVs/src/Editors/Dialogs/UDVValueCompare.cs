/*
 * Holds the minimum and maximum of a value range and turns them into a boolean condition on
 * another value. Both endpoints start as UDVPlcValue<float> values, and SetValueType rebuilds them
 * for a given element type while keeping their text. GetCondition builds an Equal test when the
 * endpoints compare equal, and otherwise an And of NotLess against the minimum and NotGreator
 * against the maximum. Text changes in either endpoint raise a Name change, and Step derives each
 * endpoint from two earlier instances.
 */
using Draverio.Common.Maths;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.ComponentModel;
using static Draverio.Common.App;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// 两个UDV数值的比较准则。
    /// </summary>
    public class UDVValueCompare : INotifyPropertyChanged
    {
        private ILadVal mininum;
        private ILadVal maxinum;
        public UDVValueCompare()
        {
            mininum = new UDVPlcValue<float>().PlcValue;
            maxinum = new UDVPlcValue<float>().PlcValue;

            // These handlers forward only Text changes as a Name notification; SetValueType moves
            // them over to the replacement endpoints.
            mininum.PropertyChanged += Mininum_PropertyChanged;
            maxinum.PropertyChanged += Maxinum_PropertyChanged;
        }
        /// <summary>
        /// 第一个值。
        /// </summary>
        public ILadVal Mininum
        {
            get { return mininum; }
        }
        /// <summary>
        /// 第二个值。
        /// </summary>
        public ILadVal Maxinum
        {
            get { return maxinum; }
        }
        /// <summary>
        /// 显示文本。
        /// </summary>
        public string Name
        {
            get
            {
                // Null endpoints are checked before empty ShowName, and the start before the end,
                // so a missing start is reported even when both are missing. Equal endpoints read
                // as a single value, and all others as a range.
                if (mininum == null) return "未指定起始值！";
                if (maxinum == null) return "未指定结束值！";
                if (string.IsNullOrEmpty(mininum.ShowName)) return "未指定起始值！";
                if (string.IsNullOrEmpty(maxinum.ShowName)) return "未指定结束值！";
                if (mininum.Equals(maxinum)) return $"等于{mininum.ShowName}";
                return $"在{mininum.ShowName}到{maxinum.ShowName}之间";
            }
        }
        /// <summary>
        /// 设置数值的数据类型。
        /// </summary>
        /// <param name="getter"></param>
        public void SetValueType(IUDVValue getter)
        {
            // Only ushort, short, uint, int and float getters are handled; any other type keeps
            // the current endpoints and their type.
            if (getter is IUDVValue<ushort>) SetValueType((IUDVValue<ushort>)getter);
            if (getter is IUDVValue<short>) SetValueType((IUDVValue<short>)getter);
            if (getter is IUDVValue<uint>) SetValueType((IUDVValue<uint>)getter);
            if (getter is IUDVValue<int>) SetValueType((IUDVValue<int>)getter);
            if (getter is IUDVValue<float>) SetValueType((IUDVValue<float>)getter);
        }
        /// <summary>
        /// 设置数值的数据类型。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="getter"></param>
        public void SetValueType<T>(IUDVValue<T> getter)
        {
            // New endpoints of type T replace the old ones and take over the old text, so the
            // entered values survive a type change.
            UDVPlcValue<T> d0 = new UDVPlcValue<T>();
            UDVPlcValue<T> d1 = new UDVPlcValue<T>();

            string t0 = mininum.Text;
            string t1 = maxinum.Text;

            // Handlers come off the old endpoints so those no longer update Name. They go onto the
            // new ones only after the texts are copied, so the swap itself raises no Name
            // notification.
            mininum.PropertyChanged -= Mininum_PropertyChanged;
            maxinum.PropertyChanged -= Maxinum_PropertyChanged;

            mininum = d0.PlcValue;
            maxinum = d1.PlcValue;

            mininum.Text = t0;
            maxinum.Text = t1;

            mininum.PropertyChanged += Mininum_PropertyChanged;
            maxinum.PropertyChanged += Maxinum_PropertyChanged;
        }
        /// <summary>
        /// 创建比较源。
        /// </summary>
        /// <param name="getter"></param>
        /// <returns></returns>
        public IUDVValue<bool> GetCondition(IUDVValue getter)
        {
            // The same five types as in SetValueType are handled; any other getter gets a constant
            // false value.
            if (getter is IUDVValue<ushort>) return GetCondition((IUDVValue<ushort>)getter);
            if (getter is IUDVValue<short>) return GetCondition((IUDVValue<short>)getter);
            if (getter is IUDVValue<uint>) return GetCondition((IUDVValue<uint>)getter);
            if (getter is IUDVValue<int>) return GetCondition((IUDVValue<int>)getter);
            if (getter is IUDVValue<float>) return GetCondition((IUDVValue<float>)getter);
            return new UDVValue<bool>() { Value = false };
        }
        /// <summary>
        /// 创建比较源。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="getter"></param>
        /// <returns></returns>
        public IUDVValue<bool> GetCondition<T>(IUDVValue<T> getter) where T : IComparable<T>
        {
            // Fresh endpoint copies are built from the current texts, so later edits to Mininum or
            // Maxinum do not change a condition that was already built.
            UDVPlcValue<T> d0 = new UDVPlcValue<T>();
            UDVPlcValue<T> d1 = new UDVPlcValue<T>();
            d0.PlcValue.Text = mininum.Text;
            d1.PlcValue.Text = maxinum.Text;

            // Example: endpoints that are both 7 give getter Equal 7, while endpoints 5 and 10
            // give the And of getter NotLess 5 and getter NotGreator 10.
            if (d0.PlcValue.CompareTo(d1.PlcValue) == 0) return new UDVComparsion<T>()
            {
                Operand0 = getter,
                Operand1 = d0,
                Operator = Enum_UDVComparsion.Equal,
            };

            UDVExpression<bool> e0 = new UDVExpression<bool>();
            UDVComparsion<T> d2 = new UDVComparsion<T>()
            {
                Operand0 = getter,
                Operand1 = d0,
                Operator = Enum_UDVComparsion.NotLess,
            };
            UDVComparsion<T> d3 = new UDVComparsion<T>()
            {
                Operand0 = getter,
                Operand1 = d1,
                Operator = Enum_UDVComparsion.NotGreator,
            };

            e0.Operands.Add(d2);
            e0.Operands.Add(d3);
            e0.Operator = UDVOperator.And;

            return e0;
        }
        /// <summary>
        /// 比较上一步。
        /// value[n-1] = { { min, max }, { min, max } }
        /// to
        /// value[  n] = { { min(n-1), max(n-1) }, {  min, max } }
        /// </summary>
        /// <param name="vc0"></param>
        /// <param name="vc1"></param>
        /// <param name="mask"></param>
        public void Step(UDVValueCompare vc0, UDVValueCompare vc1, uint mask)
        {
            // Bit 1 of mask updates the minimum and bit 2 the maximum, so mask 3 updates both and
            // 0 neither. An endpoint is set to the text K0 when vc1 or its matching endpoint is
            // null. Otherwise it steps from the matching endpoints of vc0 and vc1, and the vc0
            // side is passed as null when vc0 is null.
            if ((mask & 1u) != 0)
            {
                ILadVal lad00 = vc0?.Mininum;
                ILadVal lad10 = vc1?.Mininum;
                if (lad10 == null) Mininum.Text = $"K0";
                else Mininum.Step(lad00, lad10);
            }
            if ((mask & 2u) != 0)
            {
                ILadVal lad01 = vc0?.Maxinum;
                ILadVal lad11 = vc1?.Maxinum;
                if (lad11 == null) Maxinum.Text = $"K0";
                else Maxinum.Step(lad01, lad11);
            }
        }
        #region Implementation of INotifyPropertyChanged
        /// <summary>
        /// 属性改变事件。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 通知属性改变。
        /// </summary>
        /// <param name="name"></param>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion
        /// <summary>
        /// 最大值修改。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Maxinum_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a Text change matters here; the Name notification is raised from an action
            // handed to MW.DispatcherInvoke, not directly in the handler.
            switch (e.PropertyName)
            {
                case nameof(ILadVal.Text):
                    {
                        MW.DispatcherInvoke(new Action(() =>
                        {
                            IvProp(nameof(Name));
                        }));
                    }
                    break;
            }
        }
        /// <summary>
        /// 最小值修改。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Mininum_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // As with the maximum, only Text changes lead to a Name notification.
            switch (e.PropertyName)
            {
                case nameof(ILadVal.Text):
                    {
                        MW.DispatcherInvoke(new Action(() =>
                        {
                            IvProp(nameof(Name));
                        }));
                    }
                    break;
            }
        }
    }
}
