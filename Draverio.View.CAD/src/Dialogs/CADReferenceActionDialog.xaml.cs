/*
 * Dialog content for editing a reference action. Setting Core stores the result of Core's Clone()
 * in NewCore, which gives the XAML a separate object to bind edits to. Its Yes and No buttons only
 * forward the click with this dialog as sender, so a listener decides what to do with NewCore.
 */
using System.Windows;
using System.Windows.Controls;

using MC = Draverio.Common;
using MCCR = Draverio.Common.CAD.Routes;
using Draverio.Common.Dialogs;
using App = Draverio.Common.App;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    /// Interaction logic for CADReferenceActionDialog.xaml
    /// </summary>
    public partial class CADReferenceActionDialog : UserControl
    {
        public CADReferenceActionDialog()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(MCCR.ICADReferenceAction), typeof(CADReferenceActionDialog), new PropertyMetadata(null, OnPropertyChanged_Core));
        public MCCR.ICADReferenceAction Core
        {
            get => (MCCR.ICADReferenceAction)this.GetValue(CoreProperty);
            set => this.SetValue(CoreProperty, value);
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADReferenceActionDialog) ((CADReferenceActionDialog)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // NewCore becomes null if Core is null or if Clone returns something that is not an
            // ICADReferenceAction. Each new Core replaces NewCore, which drops any edits made to
            // the previous copy.
            this.NewCore = (this.Core as MCCR.ICADManuAction)?.Clone() as MCCR.ICADReferenceAction;
        }

        public static readonly DependencyProperty NewCoreProperty = DependencyProperty.Register("NewCore", typeof(MCCR.ICADReferenceAction), typeof(CADReferenceActionDialog), new PropertyMetadata(null, OnPropertyChanged_NewCore));
        public MCCR.ICADReferenceAction NewCore
        {
            get => (MCCR.ICADReferenceAction)this.GetValue(NewCoreProperty);
            set => this.SetValue(NewCoreProperty, value);
        }
        private static void OnPropertyChanged_NewCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADReferenceActionDialog) ((CADReferenceActionDialog)d).OnNewCoreChanged(e);
        }
        protected virtual void OnNewCoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Looks up the App.LS entry each time it is read.
        /// </summary>
        public object Title => App.LS["Dialog.CAD.ManuAction.Reference"];

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        /// <summary>
        /// The sender is replaced with this dialog, so handlers can read Core and NewCore from it.
        /// </summary>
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
