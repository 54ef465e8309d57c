/*
 * Shows a base IO core and works out whether it has input ports and output ports. Setting Core
 * runs OnCoreChanged. For an ILocalPortsModule core, that method scans the ports and sets HasInput
 * and HasOutput; any other core, or null, sets both to false. The four button handlers pass reset
 * and clear requests for inputs and outputs on to that same module. They do nothing when Core is
 * not one.
 */
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Hardwares.BaseIOs;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.MotionControls.Configs
{
    /// <summary>
    /// MCBaseIOView : 基本IO 视图
    /// </summary>
    public partial class MCBaseIOView : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MCBaseIOView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 核心
        /// </summary>
        public IBaseIO Core
        {
            get { return (IBaseIO)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// The default core is null, and each change is forwarded to OnCoreChanged on the instance.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IBaseIO), typeof(MCBaseIOView), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// The cast leaves this a no-op when the property is set on an object of another type.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as MCBaseIOView)?.OnCoreChanged(e); }
        /// <summary>
        /// Core改变
        /// </summary>
        /// <param name="e">属性参数</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null core fails this type test and takes the else branch.
            if (Core is ILocalPortsModule)
            {
                var c = Core as ILocalPortsModule;
                var i = false;
                var o = false;

                // Each port sets exactly one flag. For example, ports input, output, input give i
                // = true and o = true, while an empty port list leaves both false.
                foreach (var p in c.Ports)
                {
                    if (p.IsInput)
                        i = true;
                    else
                        o = true;
                }

                // Both flags are written once after the loop. WPF raises each flag's change
                // callback only when the value differs from the current one.
                HasInput = i;
                HasOutput = o;
            }
            else
            {
                // Clearing both flags here keeps results from a previous module core from showing
                // against the new core.
                HasInput = false;
                HasOutput = false;
            }
        }
        /// <summary>
        /// 是否含有输入
        /// </summary>
        public bool HasInput
        {
            get { return (bool)GetValue(HasInputProperty); }
            set { SetValue(HasInputProperty, value); }
        }
        public static readonly DependencyProperty HasInputProperty =
            DependencyProperty.Register("HasInput", typeof(bool), typeof(MCBaseIOView), new PropertyMetadata(false, OnPropertyChanged_HasInput));
        private static void OnPropertyChanged_HasInput(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as MCBaseIOView)?.OnHasInputChanged(e); }
        /// <summary>
        /// HasInput改变
        /// </summary>
        /// <param name="e">属性参数</param>
        protected virtual void OnHasInputChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        /// <summary>
        /// 是否含有输出
        /// </summary>
        public bool HasOutput
        {
            get { return (bool)GetValue(HasOutputProperty); }
            set { SetValue(HasOutputProperty, value); }
        }
        public static readonly DependencyProperty HasOutputProperty =
            DependencyProperty.Register("HasOutput", typeof(bool), typeof(MCBaseIOView), new PropertyMetadata(false, OnPropertyChanged_HasOutput));
        private static void OnPropertyChanged_HasOutput(DependencyObject d, DependencyPropertyChangedEventArgs e) { (d as MCBaseIOView)?.OnHasOutputChanged(e); }
        /// <summary>
        /// HasOutput改变
        /// </summary>
        /// <param name="e">属性参数</param>
        protected virtual void OnHasOutputChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// The null-conditional cast makes each of these four buttons do nothing unless Core is an
        /// ILocalPortsModule.
        /// </summary>
        private void BN_Input_Reset_Click(object sender, RoutedEventArgs e)
        {
            (Core as ILocalPortsModule)?.ResetInput();
        }

        private void BN_Input_Clear_Click(object sender, RoutedEventArgs e)
        {
            (Core as ILocalPortsModule)?.ClearInput();
        }

        private void BN_Output_Reset_Click(object sender, RoutedEventArgs e)
        {
            (Core as ILocalPortsModule)?.ResetOutput();
        }

        private void BN_Output_Clear_Click(object sender, RoutedEventArgs e)
        {
            (Core as ILocalPortsModule)?.ClearOutput();
        }
    }
}
