/*
 * Offers one button for each Enum_CADManuAction value except Empty and Custom, built once at
 * construction. Each button's content is a CADManuActionTypeItem, so its label comes from that
 * struct's ToString. A click reads the value back out of the content and raises Create with it,
 * then Yes. Placement is stored as a dependency property, but the code here never reads it.
 */
using System.Windows;
using System.Windows.Controls;
using MCR = Draverio.Common.CAD.Routes;
using MC = Draverio.Common;
using Draverio.Common.Dialogs;

namespace Draverio.View.CAD.Dialogs
{
    /// <summary>
    /// Interaction logic for CADNewManuActionSelector.xaml
    /// </summary>
    public partial class CADNewManuActionSelector : UserControl, IDialog
    {
        public CADNewManuActionSelector()
        {
            this.InitializeComponent();
            // This must run after InitializeComponent, because SP_Main is created there.
            this.InitializeButton();
        }

        public static readonly DependencyProperty PlacementProprety = DependencyProperty.Register("Placement", typeof(MCR.ICADComplexAction), typeof(CADNewManuActionSelector), new PropertyMetadata(null, OnPropertyChanged_Placement));
        public MCR.ICADComplexAction Placement
        {
            get => (MCR.ICADComplexAction)this.GetValue(PlacementProprety);
            set => this.SetValue(PlacementProprety, value);
        }
        private static void OnPropertyChanged_Placement(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADNewManuActionSelector) (d as CADNewManuActionSelector).OnPlacementChanged(e);
        }
        protected void OnPlacementChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        public object Title => Common.App.LS["Dialog.CAD.ManuAction.NewSelector"];

        protected void InitializeButton()
        {
            // Enum.GetValues returns the members ordered by their underlying values, and the
            // buttons follow that order.
            foreach (var me in System.Enum.GetValues(typeof(MCR.Enum_CADManuAction)))
            {
                var e = (MCR.Enum_CADManuAction)me;
                // Empty and Custom never get a button.
                if (e != MCR.Enum_CADManuAction.Empty && e != MCR.Enum_CADManuAction.Custom)
                {
                    var model = new CADManuActionTypeItem(e);
                    var button = new MC.UI.MButton();
                    button.Content = model;
                    // Every button is a fixed 120 by 24.
                    button.Width = 120d;
                    button.Height = 24d;
                    button.Click += OnButtonClick;
                    this.SP_Main.Children.Add(button);
                }
            }
        }

        public event CreateManuActionEventHandler Create;
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        /// <summary>
        /// Senders that are not an MButton, or whose content is not a CADManuActionTypeItem, are
        /// ignored. Create handlers run before Yes handlers, so the chosen type is delivered before
        /// the dialog reports acceptance.
        /// </summary>
        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is MC.UI.MButton)) return;
            var bn = sender as MC.UI.MButton;
            if (!(bn.Content is CADManuActionTypeItem)) return;
            var mi = (CADManuActionTypeItem)bn.Content;
            Create?.Invoke(this, new CreateManuActionEventArgs(mi.E));
            Yes?.Invoke(this, e);
        }
    }
}
