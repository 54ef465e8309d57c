/*
 * A WPF editor for a string that mirrors Core.NewValue in Text. An edit writes the text back to
 * Core and raises Submitted, while loading from Core does not. TX_Text commits on Return and
 * restores on Escape.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;

namespace Draverio.View.CAD.Tables
{
    /// <summary>
    /// CADTextBox.xaml 的交互逻辑
    /// </summary>
    public partial class CADTextBox : UserControl, ICADSubmittedControl
    {
        private bool _ignore_textchanged;

        public CADTextBox() : base()
        {
            InitializeComponent();
        }

        public ICADChangeProperty<string> Core
        {
            get { return (ICADChangeProperty<string>)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(ICADChangeProperty<string>), typeof(CADTextBox), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADTextBox)
            {
                ((CADTextBox)d).OnCoreChanged(e);
            }
        }
        /// <summary>
        /// With a null Core, Text keeps its previous value.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core != null)
            {
                this._ignore_textchanged = true;
                this.Text = Core.NewValue;
                this._ignore_textchanged = false;
            }
        }

        ICADCommand ICADSubmittedControl.Command
        {
            get { return this.Core; }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(CADTextBox), new PropertyMetadata(string.Empty, OnPropertyChanged_Text));
        private static void OnPropertyChanged_Text(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADTextBox)
            {
                ((CADTextBox)d).OnTextChanged(e);
            }
        }
        /// <summary>
        /// The string comparison is by value, so setting the same text again neither writes to Core
        /// nor raises Submitted.
        /// </summary>
        protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this._ignore_textchanged == false)
            {
                if (Core != null)
                {
                    if (Core.NewValue != Text)
                    {
                        Core.NewValue = Text;
                        this.Submitted?.Invoke(this, new RoutedEventArgs());
                    }
                }
            }
        }

        public event RoutedEventHandler Submitted;

        /// <summary>
        /// Return copies the box into Text with no validation, and Escape throws the typed text
        /// away by restoring Text.
        /// </summary>
        private void TX_Text_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.Text = this.TX_Text.Text;
            }
            else if (e.Key == Key.Escape)
            {
                this.TX_Text.Text = Text;
            }
        }
    }
}
