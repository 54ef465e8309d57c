using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.UDVs.Objects;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVTextResourceAddDialog.xaml 的交互逻辑：把一段文本的字体存为工程的文本素材（MainCore.UDVTextAddAsResources）。
    /// </summary>
    public partial class UDVTextResourceAddDialog : UserControl, IDialog
    {
        public UDVTextResourceAddDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The text whose font becomes the resource's template.
        /// </summary>
        public IUDVTextItem TextItem
        {
            get { return (IUDVTextItem)GetValue(TextItemProperty); }
            set { SetValue(TextItemProperty, value); }
        }
        public static readonly DependencyProperty TextItemProperty =
            DependencyProperty.Register("TextItem", typeof(IUDVTextItem), typeof(UDVTextResourceAddDialog), new PropertyMetadata(null));

        public string NewName
        {
            get { return (string)GetValue(NewNameProperty); }
            set { SetValue(NewNameProperty, value); }
        }
        public static readonly DependencyProperty NewNameProperty =
            DependencyProperty.Register("NewName", typeof(string), typeof(UDVTextResourceAddDialog), new PropertyMetadata(string.Empty));

        public object Title
        {
            get { return App.LS["UDV.Dialogs.TextResourceAdd"]; }
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        /// <summary>
        /// Yes stores a copy of the text under the name, so later edits of the text leave the
        /// resource as it was; a resource of the same name takes the new template.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            var resources = App.MC.UDV?.TextResources;
            if (resources != null && TextItem != null && !string.IsNullOrEmpty(NewName))
                resources.AddItem(NewName, TextItem.Clone());
            Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }
    }
}
