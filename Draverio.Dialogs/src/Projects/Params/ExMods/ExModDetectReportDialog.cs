/*
 * Shows an expansion detection report as rows of compared pairs and lets the user accept or cancel
 * it. Setting Report rebuilds the device, module and plugin stack panels through OnReportChanged.
 * A three-part report fills all three sections, a plugin report fills only the plugin section, and
 * any other report fills only the module section. Each pair becomes an ExModDetectReportItemView,
 * and the buttons shown depend on whether every pair matches. Title picks the matching localized
 * heading, and the buttons forward to the Yes and No events.
 */
using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Dialogs;
using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Params.ExMods
{
    /// <summary>
    /// ExModDetectReportDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ExModDetectReportDialog : UserControl, IDialog
    {
        public ExModDetectReportDialog()
        {
            InitializeComponent();
        }


        public ExpansionDetectReport Report
        {
            get { return (ExpansionDetectReport)GetValue(ReportProperty); }
            set { SetValue(ReportProperty, value); }
        }

        /// <summary>
        /// WPF calls the change callback only when a different value is assigned, so changing the
        /// contents of the report already set, or assigning it again, does not rebuild the rows.
        /// </summary>
        public static readonly DependencyProperty ReportProperty =
            DependencyProperty.Register("Report", typeof(ExpansionDetectReport), typeof(ExModDetectReportDialog),
              new PropertyMetadata(null, OnPropertyChanged_Report));

        static void OnPropertyChanged_Report(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExModDetectReportDialog view) {
                view.OnReportChanged(e);
            }
        }
        protected virtual void OnReportChanged(DependencyPropertyChangedEventArgs e)
        {
            // The panels are cleared before the null check, so clearing Report also removes the
            // previous report's rows; the section and button visibility from the last report stays
            // as it was.
            SP_DevicePairs.Children.Clear();
            SP_ModulePairs.Children.Clear();
            SP_PluginPairs.Children.Clear();

            if (Report == null) return;

            // ExModDetectReport2 特殊处理
            if (Report is ExpansionDetectReport2 report) {

                // 显示区域
                SP_DevicePairs.Visibility = Visibility.Visible;
                TL_ModulePairs.Visibility = Visibility.Visible;
                SP_ModulePairs.Visibility = Visibility.Visible;
                TL_PluginPairs.Visibility = Visibility.Visible;
                SP_PluginPairs.Visibility = Visibility.Visible;

                // 添加。。。
                if (report.DevicePair != null) {
                    // The derived report carries one optional device pair plus separate module and
                    // plugin lists; a null device pair or a null list entry simply produces no
                    // row.
                    var pair_view = new ExModDetectReportItemView();
                    pair_view.Core = report.DevicePair;
                    SP_DevicePairs.Children.Add(pair_view);
                }
                foreach (var pair in report.ModulePairs) {
                    if (pair == null) continue;
                    var pair_view = new ExModDetectReportItemView();
                    pair_view.Core = pair;
                    SP_ModulePairs.Children.Add(pair_view);
                }
                foreach (var pair in report.PluginPairs) {
                    if (pair == null) continue;
                    var pair_view = new ExModDetectReportItemView();
                    pair_view.Core = pair;
                    SP_PluginPairs.Children.Add(pair_view);
                }

            }

            // 其次处理最多的情形
            else if (Report.IsPlugins) {

                // 显示区域
                SP_DevicePairs.Visibility = Visibility.Collapsed;
                // A plugin report reads the shared Pairs list and shows only the plugin panel; the
                // device panel, the module panel and both headings are collapsed.
                TL_ModulePairs.Visibility = Visibility.Collapsed;
                SP_ModulePairs.Visibility = Visibility.Collapsed;
                TL_PluginPairs.Visibility = Visibility.Collapsed;
                SP_PluginPairs.Visibility = Visibility.Visible;

                // 添加。。。
                foreach (var pair in Report.Pairs) {
                    if (pair == null) continue;
                    var pair_view = new ExModDetectReportItemView();
                    pair_view.Core = pair;
                    SP_PluginPairs.Children.Add(pair_view);
                }
            }

            // 其次处理是扩展包的情况
            else {

                // 显示区域
                SP_DevicePairs.Visibility = Visibility.Collapsed;
                // In the remaining case the same Pairs list is treated as expansion modules and
                // appears in the module panel only.
                TL_ModulePairs.Visibility = Visibility.Collapsed;
                SP_ModulePairs.Visibility = Visibility.Visible;
                TL_PluginPairs.Visibility = Visibility.Collapsed;
                SP_PluginPairs.Visibility = Visibility.Collapsed;

                // 添加。。。
                foreach (var pair in Report.Pairs) {
                    if (pair == null) continue;
                    var pair_view = new ExModDetectReportItemView();
                    pair_view.Core = pair;
                    SP_ModulePairs.Children.Add(pair_view);
                }
            }

            // 辅助显示
            if (Report.IsAllSame) {
                // When every pair matches, the apply prompt and the Apply button are hidden and
                // only Ensure is offered; otherwise the prompt and Apply appear and Ensure is
                // hidden.
                SP_QuestApply.Visibility = Visibility.Collapsed;
                BN_Apply.Visibility = Visibility.Collapsed;
                BN_Ensure.Visibility = Visibility.Visible;
            }
            else {
                SP_QuestApply.Visibility = Visibility.Visible;
                BN_Apply.Visibility = Visibility.Visible;
                BN_Ensure.Visibility = Visibility.Collapsed;
            }

        }



        public object Title
        {
            get {

                // 三合一信息
                if (Report is ExpansionDetectReport2) {
                    // The derived type is tested before IsPlugins, so a derived report gets the
                    // combined heading whatever its IsPlugins value; a null Report falls through
                    // to the generic heading because null == true is false.
                    return App.LS["Dialog.ExModDetectReport.AndPlugin"];
                }
                else if (Report?.IsPlugins == true) {
                    return App.LS["Dialog.ExModDetectReport.Plugin"];
                }
                else {
                    return App.LS["Dialog.ExModDetectReport"];
                }
            }
        }

        /// <summary>
        /// Apply and Ensure both raise Yes with the same sender and arguments, so a listener cannot
        /// tell them apart; Cancel raises No, and nothing happens when no handler is attached.
        /// </summary>
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        private void BN_Apply_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }
        private void BN_Ensure_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }
        private void BN_Cancel_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }


    }
}
