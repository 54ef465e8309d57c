/*
 * Edits one status of a UDV interface: a display name in the StatusName property, which defaults
 * to "条件", and a boolean condition that SetCondition and GetCondition pass to and read back from
 * the XAML control UI_BoolSource.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.IO;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UI;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDV的界面的使用设置部分
    /// 界面的状态
    /// </summary>
    public partial class UDVStatusSetting : UserControl
    {
        /// <summary>
        /// UDV的界面的使用设置部分
        /// </summary>
        public UDVStatusSetting()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// UDV的界面的状态的名称
        /// </summary>
        public static readonly DependencyProperty StatusNameProperty = DependencyProperty.Register
            (
                "StatusName", typeof(string), typeof(UDVStatusSetting),
                new PropertyMetadata("条件", OnPropertyChanged_StatusName)
            );

        /// <summary>
        /// UDV的界面的状态的名称
        /// </summary>
        public string StatusName
        {
            get
            {
                return (string) this.GetValue(StatusNameProperty);
            }
            set
            {
                this.SetValue(StatusNameProperty, value);
            }
        }

        /// <summary>
        /// Forwards to the overridable OnStatusNameChanged so that subclasses can react to name
        /// changes.
        /// </summary>
        private static void OnPropertyChanged_StatusName(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVStatusSetting)
                ((UDVStatusSetting) d).OnStatusNameChanged(e);
        }

        /// <summary>
        /// 当<see cref="StatusName"/>被改变时
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnStatusNameChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// 设置条件值
        /// </summary>
        /// <param name="cond">条件值</param>
		public void SetCondition(IUDVValue<Boolean> cond)
        {
            // The condition is held only by UI_BoolSource; this control keeps no copy of its own.
            UI_BoolSource.SetUDVValue(cond);
        }

        /// <summary>
        /// 获取条件值
        /// </summary>
        /// <returns></returns>
        public IUDVValue<Boolean> GetCondition()
        {
            // Reads the condition back from UI_BoolSource rather than from a stored field.
            return UI_BoolSource.GetUDVValue();
        }
    }
}
