/*
 * Hosts an ICADCustomAction for editing: assigning Core fills NewCore with the result of Core's
 * Clone, so the dialog works against NewCore rather than the object given as Core. The Yes and No
 * buttons only raise the matching events, and reading NewCore or Core afterwards is left to the
 * handler.
 */
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Dialogs;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes;
using Draverio.Core.CAD.Shapes;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    /// Interaction logic for CADCustomActionDialog.xaml
    /// </summary>
    public partial class CADCustomActionDialog : UserControl
    {
        public CADCustomActionDialog()
        {
            InitializeComponent();
        }

        public ICADCustomAction Core
        {
            get { return (ICADCustomAction)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(ICADCustomAction), typeof(CADCustomActionDialog),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADCustomActionDialog)
                ((CADCustomActionDialog)d).OnCoreChanged(e);
        }
        /// <summary>
        /// Core is cast directly to ICADManuAction, so a value of another type throws
        /// InvalidCastException, while a null Core gives a null NewCore. The clone is converted
        /// with as, so a clone that is not an ICADCustomAction also leaves NewCore null.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            NewCore = ((ICADManuAction)Core)?.Clone() as ICADCustomAction;
        }

        public ICADCustomAction NewCore
        {
            get { return (ICADCustomAction)GetValue(NewCoreProperty); }
            set { SetValue(NewCoreProperty, value); }
        }
        public static readonly DependencyProperty NewCoreProperty = DependencyProperty.Register(
            "NewCore", typeof(ICADCustomAction), typeof(CADCustomActionDialog),
            new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_NewCore)));
        private static void OnPropertyChanged_NewCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADCustomActionDialog)
                ((CADCustomActionDialog)d).OnNewCoreChanged(e);
        }
        /// <summary>
        /// This hook is empty, and subclasses can override it to react when NewCore is replaced,
        /// including the replacement made by OnCoreChanged.
        /// </summary>
        protected virtual void OnNewCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The title is looked up from App.LS by key on every read, so it follows whatever App.LS
        /// returns at that moment.
        /// </summary>
        public object Title
        {
            get { return App.LS["Dialog.CAD.ManuAction.Custom"]; }
        }
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

    }
}
