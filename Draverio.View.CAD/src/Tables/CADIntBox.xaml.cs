/*
 * A text box for an int change property, working like the float box. A Core load writes Text under
 * _ignore_textchanged so nothing is submitted. Return in the MTextBox commits its text into Text,
 * and Escape restores it. OnTextChanged parses the committed text and, when the number changes,
 * sets NewValue and raises Submitted for the owning table to execute.
 */
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.View.CAD.Tables
{
    /// <summary>
    /// CADIntBox.xaml の相互作用ロジック
    /// </summary>
    public partial class CADIntBox : UserControl, ICADSubmittedControl
    {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core),
            typeof(ICADChangeProperty<int>), typeof(CADIntBox),
            new PropertyMetadata(null, OnPropertyChanged_Core));
        public ICADChangeProperty<int> Core { get => (ICADChangeProperty<int>)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value); }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADIntBox ctl) ctl.OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            _ignore_textchanged = true;
            // With no Core the box shows "0".
            var value = Core?.NewValue ?? 0;
            this.Text = value.ToString();
            _ignore_textchanged = false;
        }

        ICADCommand ICADSubmittedControl.Command => this.Core;

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(nameof(Text),
            typeof(string), typeof(CADIntBox),
            new PropertyMetadata(string.Empty, OnPropertyChanged_Text));
        /// <summary>
        /// プロパティ：テキスト
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        /// <summary>
        /// プロパティ値の変化通知
        /// </summary>
        private static void OnPropertyChanged_Text(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADIntBox) ((CADIntBox)d).OnTextChanged(e);
        }
        /// <summary>
        /// テキスト変化通知
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e)
        {
            // Edits are dropped while loading, without a Core, when the text is empty or does not
            // parse as an int, or when the value equals NewValue. For example, "12.5" fails
            // int.TryParse and leaves NewValue unchanged.
            int value = 0;
            if (_ignore_textchanged) return;
            if (Core == null) return;
            if (string.IsNullOrEmpty(Text)) return;
            if (!int.TryParse(Text, out value)) return;
            if (value == Core.NewValue) return;
            Core.NewValue = value;
            Submitted?.Invoke(this, new RoutedEventArgs());
        }
        private bool _ignore_textchanged;

        private void MTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(sender is MTextBox)) return;
            MTextBox textbox = (MTextBox)sender;
            // Only Return pushes the box text into Text, so typing alone never submits. Escape
            // discards the typing by copying Text back.
            if (e.Key == Key.Return) Text = textbox.Text;
            if (e.Key == Key.Escape) textbox.Text = Text;
        }

        public event RoutedEventHandler Submitted;

        public CADIntBox()
        {
            InitializeComponent();
        }
    }
}
