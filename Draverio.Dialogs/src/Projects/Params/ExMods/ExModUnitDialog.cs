/*
 * Edits one expansion module unit held in Core. Assigning Core selects the unit's first filter
 * channel and decides whether the CAN section is shown and whether the IsUsed control can be
 * changed. Selection changes in the analog combo boxes schedule a delayed check that pulls an
 * out-of-range index back into the list. Changing the unit type resets the analog input sample
 * indices. The Yes and No buttons only raise the matching events.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Params;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Params.ExMods
{
    /// <summary>
    /// ExModUnitDialog.xaml 的交互逻辑
    /// 这个窗口最多的就是暴露一些属性了
    /// </summary>
    public partial class ExModUnitDialog : UserControl, IDialog, INotifyPropertyChanged
    {
        public ExModUnitDialog()
        {
            InitializeComponent();
        }

        public IExModUnit Core
        {
            get { return (IExModUnit)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IExModUnit), typeof(ExModUnitDialog),
              new PropertyMetadata(null, OnPropertyChanged_Core));

        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExModUnitDialog view) {
                view.OnCoreChanged(e);
            }
        }
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // FirstOrDefault gives null when Core or its FilterChannels is null or the list is
            // empty, leaving no channel selected.
            SelectedChannel = Core?.FilterChannels?.FirstOrDefault();
            // The CAN panel needs both a CAN parent and a non-plugin unit; with Core null, null ==
            // false is false and the panel stays collapsed.
            SP_CAN.Visibility = Core?.Parent?.IsCAN == true && Core?.IsPlugin == false ? Visibility.Visible : Visibility.Collapsed;
            // The baud-rate panel is collapsed each time Core changes, whatever the unit.
            SP_CAN_Baut.Visibility = Visibility.Collapsed;
            // IsUsed is locked only when the parent's AutoDistriCANNodes is set, the unit is not a
            // plugin and the device ancestor's AttachCANModule is true; any other case, Core null
            // included, leaves it editable.
            IsUsed.IsEnabled = !(Core?.Parent?.AutoDistriCANNodes == true && Core?.IsPlugin == false && Core?.Parent?.Parent?.NewDeviceAncestor.AttachCANModule == true);
        }

        public IExModUnitFilter SelectedChannel
        {
            get { return (IExModUnitFilter)GetValue(SelectedChannelProperty); }
            set { SetValue(SelectedChannelProperty, value); }
        }

        public static readonly DependencyProperty SelectedChannelProperty =
            DependencyProperty.Register("SelectedChannel", typeof(IExModUnitFilter), typeof(ExModUnitDialog),
              new PropertyMetadata(null, OnPropertyChanged_SelectedChannel));

        static void OnPropertyChanged_SelectedChannel(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExModUnitDialog view) {
                view.OnSelectedChannelChanged(e);
            }
        }
        protected void OnSelectedChannelChanged(DependencyPropertyChangedEventArgs e)
        {
        }


        public object Title => App.LS["Dialog.ExMod.Unit"];

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        /// <summary>
        /// Waits 200 ms on a pool thread, then on the UI thread clamps SelectedIndex into the range
        /// 0 to Count-1 and reselects that item; senders that are not combo boxes are ignored.
        /// </summary>
        private void MakeSureComboBoxSelected(object sender)
        {
            if (!(sender is ComboBox)) return;
            var cb = (ComboBox)sender;
            Task.Factory.StartNew(() => {

                // 过一会再处理
                System.Threading.Thread.Sleep(200);

                // 回到界面线程
                cb.Dispatcher.Invoke(() => {

                    // 如果是非法，纠正
                    int si = cb.SelectedIndex;
                    // Example: with 3 items, -1 becomes max(-1,0)=0 then min(0,2)=0, so the first
                    // item is selected; with no items min(0,-1) gives -1 and the range check below
                    // skips the SelectedItem assignment.
                    si = Math.Max(si, 0);
                    si = Math.Min(si, cb.Items.Count - 1);
                    cb.SelectedIndex = si;

                    // 选定
                    if (si >= 0 && si < cb.Items.Count) {
                        cb.SelectedItem = cb.Items[si];
                    }


                });
            });
        }
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }
        /// <summary>
        /// The three analog combo boxes share the same delayed correction.
        /// </summary>
        private void CB_AI_Modes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MakeSureComboBoxSelected(sender);
        }
        private void CB_AI_Samples_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MakeSureComboBoxSelected(sender);
        }
        private void CB_AO_Modes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MakeSureComboBoxSelected(sender);
        }
        private void CB_Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // 特殊逻辑
            if (!(sender is ComboBox)) return;
            // Changing the type resets each analog input's sample index: 3 for the AD plug-in (C8),
            // 0 for other plugins. Non-plugin types keep their indices.
            if (Core.Type.IsPlugin) {

                // C8 的采样数特殊处理
                if (Core.Type.E == Enum_IExModUnitType.AD) {
                    foreach (var ai in Core.AIs) {
                        ai.SampleNumberIndex = 3;
                    }
                }

                // 其余插件通用
                else {
                    foreach (var ai in Core.AIs) {
                        ai.SampleNumberIndex = 0;
                    }
                }
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with this dialog as sender and the given property name.
        /// </summary>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }


    }
}
