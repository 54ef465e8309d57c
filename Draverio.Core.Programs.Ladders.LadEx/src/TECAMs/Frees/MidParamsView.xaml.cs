/*
 * A WPF control that takes a MidParams through the Core dependency property and passes the point
 * grid's menu commands to it with the selected row; the CAD button only raises StartCADEdit for
 * the host.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Frees
{
    /// <summary>
    /// Edits the points of a MidParams; the CAD button asks the host to edit them as a drawing.
    /// </summary>
    public partial class MidParamsView : UserControl
    {
        public static readonly DependencyProperty CoreProperty =
                DependencyProperty.Register("Core", typeof(MidParams), typeof(MidParamsView), new PropertyMetadata(null));

        public MidParamsView()
        {
            InitializeComponent();
        }

        public MidParams Core
        {
            get { return (MidParams)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public event RoutedEventHandler StartCADEdit;

        /// <summary>
        /// Null when no row is selected or the row is not a MidParamsPoint; the handlers pass that
        /// null on to Core.
        /// </summary>
        private MidParamsPoint Selected { get { return DG_Points.SelectedItem as MidParamsPoint; } }

        private void MI_AddLeft_Click(object sender, RoutedEventArgs e) { Core?.AddLeft(Selected); }
        private void MI_AddRight_Click(object sender, RoutedEventArgs e) { Core?.AddRight(Selected); }
        private void MI_Remove_Click(object sender, RoutedEventArgs e) { Core?.Remove(Selected); }
        private void BN_CADEdit_Click(object sender, RoutedEventArgs e) { StartCADEdit?.Invoke(this, e); }
    }
}
