/*
 * Hosts the project parameter editor: Core holds the IProjectParams being edited, while the
 * password, communication, holding and other panels inside UI_TabControl supply validators and
 * confirmation values. Pressing Yes runs four checks in a fixed order (passwords, communication
 * ports, holding ranges, others); the first failing check shows its message through
 * App.MW.ShowError, switches to the tab holding the bad field and stops, so Yes fires only after
 * every check passes. The port checks report failure by throwing, which lets AssertCommParams
 * select both the inner port tab and the outer tab. No and the two checkbox handlers forward to
 * events, and whenever the control becomes visible a hidden selected tab is replaced by the first
 * visible one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Params;
using Draverio.Common.UI;
using Draverio.Dialogs.Projects.Params;

namespace Draverio.Dialogs.Projects
{
    using Properties = Draverio.Common.Properties;

    /// <summary>
    /// ProjectParamsDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ProjectParamsDialog : UserControl, IDialog, IDialogWithMinSize
    {
        public ProjectParamsDialog()
        {
            InitializeComponent();
        }

        #region DP

        /// <summary>
        /// The parameter object the panels edit; its change hook is empty, so any reaction to a new
        /// Core comes from bindings in the XAML.
        /// </summary>
        public static readonly DependencyProperty
            CoreProperty = DependencyProperty.Register(
                nameof(Core), typeof(IProjectParams), typeof(ProjectParamsDialog),
                new PropertyMetadata(default(IProjectParams), OnPropertyChanged_Core));

        #endregion
        #region P

        public IProjectParams Core
        {
            get { return (IProjectParams)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ProjectParamsDialog view)
            {
                view.OnCoreChanged(e);
            }
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region P2

        /// <summary>
        /// Registered with a change callback whose hook does nothing here; subclasses or bindings
        /// give it meaning.
        /// </summary>
        public static readonly DependencyProperty
            IsDownloadProperty = DependencyProperty.Register(
                nameof(IsDownload), typeof(bool), typeof(ProjectParamsDialog),
                new PropertyMetadata(default(bool), OnPropertyChanged_IsDownload));

        public bool IsDownload
        {
            get { return (bool)GetValue(IsDownloadProperty); }
            set { SetValue(IsDownloadProperty, value); }
        }

        private static void OnPropertyChanged_IsDownload(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ProjectParamsDialog view)
            {
                view.OnIsDownloadChanged(e);
            }
        }

        protected virtual void OnIsDownloadChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        public object Title
        {
            // Looked up in App.LS by key on every read rather than cached, so it follows whatever
            // that lookup returns at the time.
            get { return App.LS["Dialog.PlcSetting"]; }
        }

        /// <summary>
        /// 转到密码面板
        /// </summary>
        public void TabToPassword()
        {
            // Selects the password tab by item reference, so this keeps working even if the tab
            // order changes, unlike the numeric indexes used by the checks below.
            UI_TabControl.SelectedItem = TI_Pswd;
        }

        /// <summary>
        /// 确定密码
        /// </summary>
        /// <returns></returns>
        protected bool AssertPasswordEnsure()
        {
            try
            {
                // For each enabled password kind, an empty password (OriginLength 0) switches that
                // kind off on Core at once, and the confirmation is still compared afterwards in
                // the same block.
                if (UI_Pswd.Core.HasProjectPassword)
                {
                    if (UI_Pswd.Core.MD5Project.OriginLength == 0) UI_Pswd.Core.HasProjectPassword = false;
                    // A mismatch throws with a resource message; the catch below turns it into an
                    // error box, so earlier flag changes on Core stay in place even though the
                    // dialog remains open.
                    if (!UI_Pswd.Core.MD5Project.Equals(UI_Pswd.ProjectPasswordEnsure))
                        throw new Exception(Properties.Resources.Message_ProjectPasswordEnsureDismatched);
                }
                if (UI_Pswd.Core.HasDownload)
                {
                    if (UI_Pswd.Core.MD5Download.OriginLength == 0) UI_Pswd.Core.HasDownload = false;
                    if (!UI_Pswd.Core.MD5Download.Equals(UI_Pswd.DownloadPasswordEnsure))
                        throw new Exception(Properties.Resources.Message_DownloadPasswordEnsureDismatched);
                }
                if (UI_Pswd.Core.HasUpload)
                {
                    if (UI_Pswd.Core.MD5Upload.OriginLength == 0) UI_Pswd.Core.HasUpload = false;
                    if (!UI_Pswd.Core.MD5Upload.Equals(UI_Pswd.UploadPasswordEnsure))
                        throw new Exception(Properties.Resources.Message_UploadPasswordEnsureDismatched);
                }
                if (UI_Pswd.Core.HasMonitor)
                {
                    if (UI_Pswd.Core.MD5Monitor.OriginLength == 0) UI_Pswd.Core.HasMonitor = false;
                    if (!UI_Pswd.Core.MD5Monitor.Equals(UI_Pswd.MonitorPasswordEnsure))
                        throw new Exception(Properties.Resources.Message_MonitorPasswordEnsureDismatched);
                }
                return true;
            }
            catch (Exception ex)
            {
                App.MW.ShowError(ex.Message);
                // Tab positions are hard-coded indexes (2 here, 1, 3 and 13 below), so reordering
                // tabs in the XAML means updating these numbers.
                UI_TabControl.SelectedIndex = 2;
                return false;
            }
        }

        /// <summary>
        /// 确定通信参数
        /// </summary>
        /// <returns></returns>
        protected bool AssertCommParams()
        {
            try
            {
                // Serial ports map to inner tab indexes 0 to 4, USB to 5 and network to 6; each
                // helper returns true or throws after selecting its own inner tab, and the catch
                // here then shows the message and switches the outer tab.
                if (!AssertSerialPort(UI_Comm.UI_Com0, 0)) return false;
                if (!AssertSerialPort(UI_Comm.UI_Com1, 1)) return false;
                if (!AssertSerialPort(UI_Comm.UI_Com2, 2)) return false;
                if (!AssertSerialPort(UI_Comm.UI_Com3, 3)) return false;
                if (!AssertSerialPort(UI_Comm.UI_Com4, 4)) return false;
                if (!AssertUsb(UI_Comm.UI_Usb, 5)) return false;
                if (!AssertNet(UI_Comm.UI_Net, 6)) return false;
                return true;
            }
            catch (Exception ex)
            {
                App.MW.ShowError(ex.Message);
                UI_TabControl.SelectedIndex = 1;
                return false;
            }
        }
        /// <summary>
        /// Walks the start-address and length validators for D, M, S, C and the three CV ranges in
        /// that order; the first non-null Error is thrown with its area label as a prefix, such as
        /// "D:" or "CV(200~234):".
        /// </summary>
        protected bool AssertHolding()
        {
            try
            {
                //Dx
                if(UI_Hold.VX_D0.Error != null)
                    throw new Exception($"D:{Properties.Resources.ProjectParamsDialog_StartAddress}:{UI_Hold.VX_D0.Error}");
                if (UI_Hold.VX_ND.Error != null)
                    throw new Exception($"D:{Properties.Resources.ProjectParamsDialog_Length}:{UI_Hold.VX_ND.Error}");
                //Mx
                if (UI_Hold.VX_M0.Error != null)
                    throw new Exception($"M:{Properties.Resources.ProjectParamsDialog_StartAddress}:{UI_Hold.VX_M0.Error}");
                if (UI_Hold.VX_NM.Error != null)
                    throw new Exception($"M:{Properties.Resources.ProjectParamsDialog_Length}:{UI_Hold.VX_NM.Error}");
                //Sx
                if (UI_Hold.VX_S0.Error != null)
                    throw new Exception($"S:{Properties.Resources.ProjectParamsDialog_StartAddress}:{UI_Hold.VX_S0.Error}");
                if (UI_Hold.VX_NS.Error != null)
                    throw new Exception($"S:{Properties.Resources.ProjectParamsDialog_Length}:{UI_Hold.VX_NS.Error}");
                //Cx
                if (UI_Hold.VX_C0.Error != null)
                    throw new Exception($"C:{Properties.Resources.ProjectParamsDialog_StartAddress}:{UI_Hold.VX_C0.Error}");
                if (UI_Hold.VX_NC.Error != null)
                    throw new Exception($"C:{Properties.Resources.ProjectParamsDialog_Length}:{UI_Hold.VX_NC.Error}");
                //CRx: 0~199
                if (UI_Hold.VX_CV0.Error != null)
                    throw new Exception($"CV(0~199):{Properties.Resources.ProjectParamsDialog_StartAddress}:{UI_Hold.VX_CV0.Error}");
                if (UI_Hold.VX_NCV0.Error != null)
                    throw new Exception($"CV(0~199):{Properties.Resources.ProjectParamsDialog_Length}:{UI_Hold.VX_NCV0.Error}");
                //CRx: 200~234
                if (UI_Hold.VX_CV200.Error != null)
                    throw new Exception($"CV(200~234):{Properties.Resources.ProjectParamsDialog_StartAddress}:{UI_Hold.VX_CV200.Error}");
                if (UI_Hold.VX_NCV200.Error != null)
                    throw new Exception($"CV(200~234):{Properties.Resources.ProjectParamsDialog_Length}:{UI_Hold.VX_NCV200.Error}");
                //CRx: 235~255
                if (UI_Hold.VX_CV235.Error != null)
                    throw new Exception($"CV(235~255):{Properties.Resources.ProjectParamsDialog_StartAddress}:{UI_Hold.VX_CV235.Error}");
                // Every Error check completes before any parity test, so the ValueI reads below
                // run only once every field has passed its validator.
                if (UI_Hold.VX_NCV235.Error != null)
                    throw new Exception($"CV(235~255):{Properties.Resources.ProjectParamsDialog_Length}:{UI_Hold.VX_NCV235.Error}");

                //Dx: even
                if((UI_Hold.VX_D0.ValueI & 1) != 0)
                    throw new Exception($"D:{Properties.Resources.ProjectParamsDialog_StartAddress}:{Properties.Resources.AddressMustBeAlignedEven}");
                // Parity uses the low bit: a D length of 7 gives 7 & 1 = 1 and is rejected, while
                // 8 gives 0 and passes; the D start address just above is tested the same way.
                if ((UI_Hold.VX_ND.ValueI & 1) != 0)
                    throw new Exception($"D:{Properties.Resources.ProjectParamsDialog_Length}:{Properties.Resources.LengthMustBeAlignedEven}");
                //CRx: 0~199
                if ((UI_Hold.VX_CV0.ValueI & 1) != 0)
                    throw new Exception($"CV(0~199):{Properties.Resources.ProjectParamsDialog_StartAddress}:{Properties.Resources.AddressMustBeAlignedEven}");
                // Only D and the CV(0~199) range must be even; the CV(200~234) and CV(235~255)
                // ranges have no parity rule.
                if ((UI_Hold.VX_NCV0.ValueI & 1) != 0)
                    throw new Exception($"CV(0~199):{Properties.Resources.ProjectParamsDialog_Length}:{Properties.Resources.LengthMustBeAlignedEven}");

                return true;
            }
            catch (Exception ex)
            {
                App.MW.ShowError(ex.Message);
                UI_TabControl.SelectedIndex = 3;
                return false;
            }
        }
        protected bool AssertOthers()
        {
            try
            {
                // The power-loss detection time is the only field this step checks.
                if (UI_Other.VX_DetectTime.Error != null)
                    throw new Exception($"{Properties.Resources.ProjectParamsDialog_OutOfPowerDetectTime}:{UI_Other.VX_DetectTime.Error}");
                return true;
            }
            catch (Exception ex)
            {
                App.MW.ShowError(ex.Message);
                UI_TabControl.SelectedIndex = 13;
                return false;
            }
        }

        /// <summary>
        /// Checks the five validators of one port view in order; on the first error it selects that
        /// port's inner tab via comindex so the faulty field is on screen, then rethrows for
        /// AssertCommParams to display.
        /// </summary>
        protected bool AssertSerialPort(CommBaseView comview, int comindex)
        {
            try
            {
                // The message is prefixed with a localized field label, so the user sees which of
                // the five fields failed.
                if (comview.VX_Timeout.Error != null)
                    throw new Exception($"{Properties.Resources.ProjectParamsDialog_Timeout}:{comview.VX_Timeout.Error}");
                if (comview.VX_Retrans.Error != null)
                    throw new Exception($"{Properties.Resources.ProjectParamsDialog_Retransmission}:{comview.VX_Retrans.Error}");
                if (comview.VX_StatNum.Error != null)
                    throw new Exception($"{Properties.Resources.ProjectParamsDialog_Station}:{comview.VX_StatNum.Error}");
                if (comview.VX_Interval.Error != null)
                    throw new Exception($"{Properties.Resources.ProjectParamsDialog_ModbusFrameInterval}:{comview.VX_Interval.Error}");
                if (comview.VX_FreeTimeout.Error != null)
                    throw new Exception($"{Properties.Resources.ProjectParamsDialog_FreePortFrameTimeout}:{comview.VX_FreeTimeout.Error}");
                return true;
            }
            catch (Exception ex)
            {
                UI_Comm.UI_Tabs.SelectedIndex = comindex;
                throw ex;
            }
        }
        protected bool AssertUsb(UsbView usbview, int comindex)
        {
            try
            {
                // USB has just one validated field, its timeout.
                if (usbview.VX_Timeout.Error != null)
                    throw new Exception($"{Properties.Resources.ProjectParamsDialog_Timeout}:{usbview.VX_Timeout.Error}");
                return true;
            }
            catch (Exception ex)
            {
                UI_Comm.UI_Tabs.SelectedIndex = comindex;
                throw ex;
            }
        }
        protected bool AssertNet(NetView netview, int comindex)
        {
            try
            {
                // Only the target port field of the network view is validated.
                if (netview.VX_PortTarget.Error != null)
                    throw new Exception($"{Properties.Resources.ProjectParamsDialog_PortTarget}:{netview.VX_PortTarget.Error}");
                return true;
            }
            catch (Exception ex)
            {
                UI_Comm.UI_Tabs.SelectedIndex = comindex;
                throw ex;
            }
        }

        /// <summary>
        /// Yes is raised only after all four checks pass; No is raised unconditionally;
        /// ExModChecked is shared by two checkboxes.
        /// </summary>
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        public event RoutedEventHandler ExModChecked;

        /// <summary>
        /// Acts only when IsVisible has just turned true and the current selection is an
        /// MTabLeftListItem.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == UIElement.IsVisibleProperty && IsVisible && 
                UI_TabControl.SelectedItem is MTabLeftListItem mtlli)
            {
                // This braceless if governs the whole foreach: the search runs only when the
                // selected item is hidden, and it takes the first visible MTabLeftListItem in
                // Items order; if none is visible the selection stays unchanged.
                if(mtlli.Visibility != Visibility.Visible)
                foreach (var v in UI_TabControl.Items)
                {
                        if (v is MTabLeftListItem mtlli2 && mtlli2.Visibility == Visibility.Visible)
                        {
                            UI_TabControl.SelectedItem = mtlli2;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// The order matters: each step shows its own error and returns false, so a password
        /// problem is reported before any port or range error, and the password step may already
        /// have cleared Has flags on Core before a later step fails.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            //密码
            if (!AssertPasswordEnsure()) return;
            //通信参数
            if (!AssertCommParams()) return;
            //保持寄存器
            if (!AssertHolding()) return;
            //其它
            if (!AssertOthers()) return;
            // Reached only when every step above returned true.
            Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        private void ExModView_Checked(object sender, RoutedEventArgs e)
        {
            ExModChecked?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the same ExModChecked event as the module checkbox with this dialog as sender, so
        /// subscribers cannot tell the two checkboxes apart from the event alone.
        /// </summary>
        private void ExPluginsView_Checked(object sender, RoutedEventArgs e)
        {
            ExModChecked?.Invoke(this, e);
        }
    }
}
