using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.Values;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// Picks the initial-value table of the project (Core, the project's VIS) that the values
    /// read from the PLC are loaded into, and edits the project's PLC loads (what is read); the
    /// table is Target when Yes is raised.
    /// </summary>
    public partial class ValInitPlcLoadDialog : UserControl, IDialog
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IValInitSystem), typeof(ValInitPlcLoadDialog), new PropertyMetadata(null, OnPropertyChanged_Core));
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register("Target", typeof(IValInitList), typeof(ValInitPlcLoadDialog), new PropertyMetadata(null));

        public ValInitPlcLoadDialog()
        {
            this.InitializeComponent();
        }

        public IValInitSystem Core
        {
            get => (IValInitSystem)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }

        public IValInitList Target
        {
            get => (IValInitList)GetValue(TargetProperty);
            set => SetValue(TargetProperty, value);
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The list shows the project's tables and starts on the first one.
            if (d is ValInitPlcLoadDialog v)
            {
                v.LB_Lists.ItemsSource = v.Core == null ? null : new QListFace<IValInitList>(v.Core);
                v.Target = v.Core?.Count > 0 ? v.Core[0] : null;
                v.DG_Loads.ItemsSource = v.Core?.PlcLoads;
            }
        }

        public object Title => App.LS["Dialog.ValInitPlcLoad"];

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            if (Target != null) Yes?.Invoke(this, e);
        }

        private void BN_Add_Click(object sender, RoutedEventArgs e) => Core?.PlcLoads.Add(Core.CreatePlcLoad());

        private void BN_No_Click(object sender, RoutedEventArgs e) => No?.Invoke(this, e);
    }
}
