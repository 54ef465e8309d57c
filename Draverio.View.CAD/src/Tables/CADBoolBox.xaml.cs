/*
 * A check box for a boolean change property. It shows the property's Name as its label and
 * NewValue as its check state, and when the user toggles it, it writes NewValue and raises
 * Submitted so the owning table runs the property as a command.
 */
using Draverio.Common.CAD.Shapes.Commands;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CAD.Tables
{
    /// <summary>
    /// CADBoolBox.xaml の相互作用ロジック
    /// </summary>
    public partial class CADBoolBox : CheckBox, ICADSubmittedControl
    {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core),
            typeof(ICADChangeProperty<bool>), typeof(CADBoolBox),
            new PropertyMetadata(null, OnPropertyChanged_Core));
        public ICADChangeProperty<bool> Core { get => (ICADChangeProperty<bool>)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value); }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADBoolBox ctl) ctl.OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Content = Core?.Name;
            // A null Core shows as unchecked.
            this.IsChecked = Core?.NewValue ?? false;
        }

        ICADCommand ICADSubmittedControl.Command => this.Core;
        public event RoutedEventHandler Submitted;
        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            if (Core == null) return;
            // Setting IsChecked from OnCoreChanged also reaches here. Because NewValue already
            // matches, it returns without submitting, so only a real user toggle raises Submitted.
            if (Core.NewValue) return;
            Core.NewValue = true;
            Submitted?.Invoke(this, e);
        }
        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            if (Core == null) return;
            if (!Core.NewValue) return;
            Core.NewValue = false;
            Submitted?.Invoke(this, e);
        }

        public CADBoolBox()
        {
            InitializeComponent();
        }
    }
}
