/*
 * Edits the network settings held in Core and supplies a template selector that chooses an editor
 * template for each INetArg from its EditStyle. Text boxes that use the Loaded handler take
 * keyboard focus and select all their text as they appear. The selector defers to the base
 * selector for any item that is not an INetArg.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Draverio.Common.Params;

namespace Draverio.Dialogs.Projects.Params {
    /// <summary>
    /// EthernetView.xaml 的交互逻辑
    /// </summary>
    public partial class EthernetView : UserControl {

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(INetParams), typeof(EthernetView), new PropertyMetadata(null, OnPropertyChanged_Core));
        public INetParams Core {
            get { return (INetParams)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        static private void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is EthernetView) {
                ((EthernetView)d).OnCoreChanged(e);
            }
        }
        /// <summary>
        /// Empty hook; subclasses can override it to react to a new INetParams.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
        }

        /// <summary>
        /// 文本框加载完毕自动授予焦点并全选
        /// </summary>
        private void TextBox_Loaded(object sender, RoutedEventArgs e) {
            // Ignores senders that are not text boxes, so the handler can be attached to other
            // elements without failing.
            if(!(sender is TextBox)) { return; }
            TextBox tb = (TextBox)sender;
            // Focus comes before SelectAll so the whole text is highlighted and typing replaces
            // it; when several text boxes load, the last one keeps focus.
            Keyboard.Focus(tb);
            tb.SelectAll();
        }
        
        #region Functions

        public EthernetView() {
            InitializeComponent();
        }

        #endregion
    }

    /// <summary>
    /// 以太网通讯参数 模板选择器
    /// </summary>
    public class EthernetArgumentTemplateSelector : DataTemplateSelector {

        /// <summary>
        /// Each template is set on the selector; one left unset is returned as null for its style.
        /// </summary>
        public DataTemplate Int { get; set; }
        public DataTemplate Text { get; set; }
        public DataTemplate Selection { get; set; }

        /// <summary>
        /// Int and Selection map to their own templates, and any other EditStyle falls to Text, so
        /// a new style still gets a plain text editor.
        /// </summary>
        public override DataTemplate SelectTemplate(object _item, DependencyObject container) {
            if (_item is INetArg) {
                switch (((INetArg)_item).EditStyle) {
                    case Enum_NetArgEditStyle.Int:
                        return Int;
                    case Enum_NetArgEditStyle.Selection:
                        return Selection;
                    default:
                        return Text;
                }
            }
            // The base WPF selector returns null, which leaves the container to its default
            // presentation.
            return base.SelectTemplate(_item, container);
        }
    }
}
