/*
 * A user control around the editor element UI_Editor. Text, CodeBack and SetOffset forward
 * straight to that editor, and each change of Scale is copied to it. Core is stored as a
 * dependency property, but its change handler does nothing.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Draverio.Common;
using Draverio.Common.Programs.STs;

namespace Draverio.View.Programs.STs {
    /// <summary>
    /// StView.xaml 的交互逻辑
    /// </summary>
    public partial class StView : UserControl, IStView2 {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(ISt), typeof(StView), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// The change callback does not run for the default 1.0, so the editor keeps its own scale
        /// until Scale is set to a different value.
        /// </summary>
        public static readonly DependencyProperty ScaleProperty = DependencyProperty.Register(nameof(Scale), typeof(double), typeof(StView), new PropertyMetadata(1.0, OnPropertyChanged_Scale));
        
        public StView() {
            this.InitializeComponent();
        }
        
        public ISt Core { get { return (ISt)this.GetValue(CoreProperty); } set { this.SetValue(CoreProperty, value); } }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is StView) { ((StView)d).OnCorePropertyChanged(e); } }
        protected virtual void OnCorePropertyChanged(DependencyPropertyChangedEventArgs e) {
            /* Nothing */
        }

        public double Scale { get { return (double)this.GetValue(ScaleProperty); } set { this.SetValue(ScaleProperty, value); } }
        private static void OnPropertyChanged_Scale(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is StView) { ((StView)d).OnScalePropertyChanged(e); } }
        protected virtual void OnScalePropertyChanged(DependencyPropertyChangedEventArgs e) {
            // Copies the new scale to the editor on each change.
            this.UI_Editor.Scale = this.Scale;
        }

        /// <summary>代码文本</summary>
        public string Text { get { return this.UI_Editor.Text; } set { this.UI_Editor.Text = value; } }

        /// <summary>返回上一条代码 用于撤回</summary>
        public void CodeBack() {
            // Forwards to the editor's CodeBack.
            this.UI_Editor.CodeBack();
        }

        /// <summary>设置光标位置</summary>
        /// <param name="offset">位置</param>
        public void SetOffset(int offset) {
            // A count of 0 places the cursor without selecting any text.
            this.SetOffset(offset, 0);
        }
        /// <summary>设置光标位置</summary>
        /// <param name="offset">位置</param>
        /// <param name="count">长度</param>
        public void SetOffset(int offset, int count) {
            // Passes both values unchanged to the editor.
            this.UI_Editor.SetOffset(offset, count);
        }
    }
}
