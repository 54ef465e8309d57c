/*
 * A dialog for creating a routine from a virtual axis. Each time Core is assigned, it fills in
 * Core.SubName with a proposed name that no ladder in the current project already uses. The Yes
 * and No buttons raise the matching events.
 */
using Draverio.Common;
using Draverio.Common.Programs.PlsBlocks;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.PlsBlocks
{
    /// <summary>
    /// PlsVirtualAxisSubCreateDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PlsVirtualAxisSubCreateDialog : UserControl, Common.Dialogs.IDialog
    {
        public PlsVirtualAxisSubCreateDialog()
        {
            InitializeComponent();
        }
        #region 依赖属性
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IPlsVirtualAxis), typeof(PlsVirtualAxisSubCreateDialog),
                                                                                              new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));
        #endregion
        #region 依赖属性的包装器
        public IPlsVirtualAxis Core
        {
            get { return (IPlsVirtualAxis)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PlsVirtualAxisSubCreateDialog plsvirtualaxissubcreatedialog)
                plsvirtualaxissubcreatedialog.OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The project is read from App.MC at the moment Core changes. The name check only
            // covers the ladders that exist at that point.
            IProject pro = App.MC.Pro;
            int sub_date = 0;
            bool has = false;
            // The starting name is a localized format string filled with the axis number.
            Core.SubName = string.Format(Common.Properties.Resources.PlsVirtualAxis_0Id_Initialize, Core.axisNum);
            // Each pass scans every ladder for an exact name match. On a match it appends "_n" to
            // the current name, with n counting up, and scans again. Suffixes build on each other:
            // if "X" and "X_1" are both taken, the result is "X_1_2", not "X_2".
            do
            {
                has = false;
                for (int i = 0; i < pro.LadCount; i++)
                {
                    // string.Equals(string) is an ordinal, case-sensitive comparison, so names
                    // that differ only in case count as different.
                    if (pro.GetLad(i).Name.Equals(Core.SubName))
                        has = true;
                    if (has)
                        break;
                }
                if (has)
                    Core.SubName = string.Format("{0}_{1}", Core.SubName, ++sub_date);
            } while (has);
        }
        #endregion
        public object Title => Common.Properties.Resources.MC_New_Routine;
        public event RoutedEventHandler Yes, No;
        private void BN_Yes_Click(object _sender, RoutedEventArgs _e)
        {
            Yes?.Invoke(this, _e);
        }
        private void BN_No_Click(object _sender, RoutedEventArgs _e)
        {
            No?.Invoke(this, _e);
        }
    }
}
