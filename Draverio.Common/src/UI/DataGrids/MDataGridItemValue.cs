/*
 * Wraps a data object so that one cell's value can be observed through WPF binding. The
 * constructor copies the path of a given Binding into a new one-way binding on the source,
 * attaches it to Value, and records the first value as LastValue. Subclasses react to later
 * changes by overriding OnValueChanged. Dispose detaches the binding and drops the references.
 */
using System.Windows;
using System.Windows.Data;

namespace Draverio.Common.UI.DataGrids
{
    /// <summary>
    /// 数据与<see cref="System.Windows.Controls.DataGrid"/>绑定时的中间操作方式
    /// </summary>
    public class MDataGridItemValue : DependencyObject
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(MDataGridItemValue), new PropertyMetadata(null, OnPropertyChanged_Value));

        private object source;
        private BindingBase binding;
        private object lastvalue;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_source">数据源</param>
        /// <param name="_binding">绑定</param>
        public MDataGridItemValue(object _source, BindingBase _binding)
        {
            this.source = _source;
            // Only a plain Binding is copied; any other BindingBase leaves Binding null, so Value
            // stays at its null default.
            if (_binding is Binding)
            {
                var binding = (Binding)_binding;
                // One-way, because the wrapper only reads from the source; a null path binds to
                // the source object itself.
                this.binding = new Binding(binding.Path != null ? binding.Path.Path : null) { Source = _source, Mode = BindingMode.OneWay};
            }

            if (this.binding != null)
            {
                BindingOperations.SetBinding(this, MDataGridItemValue.ValueProperty, this.binding);
                // LastValue is set only here and does not follow later changes.
                this.lastvalue = this.Value;
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Clearing the binding stops further change callbacks from the source.
            BindingOperations.ClearBinding(this, MDataGridItemValue.ValueProperty);
            this.binding = null;
            this.source = null;
        }

        /// <summary>
        /// 实际的值
        /// </summary>
        public object Value
        {
            get { return this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        private static void OnPropertyChanged_Value(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDataGridItemValue) ((MDataGridItemValue)d).OnValueChanged(e);
        }

        /// <summary>
        /// 当属性<see cref="Value"/>的值发生改变时触发
        /// </summary>
        protected virtual void OnValueChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 数据源
        /// </summary>
        public object Source
        {
            get { return this.source; }
        }

        /// <summary>
        /// 绑定
        /// </summary>
        public BindingBase Binding
        {
            get { return this.binding; }
        }

        /// <summary>
        /// 最近的值
        /// </summary>
        public object LastValue
        {
            get { return this.lastvalue; }
        }
    }
}
