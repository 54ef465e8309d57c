/*
 * Implements a message box control whose icon image and set of buttons follow two enum dependency
 * properties. Icons come from four shared static bitmaps that InitializeIcons loads. Until it
 * runs, those fields are null, so choosing an icon assigns a null source. EnumButton is read as
 * bit flags, and each flag shows or collapses one button. Button clicks are forwarded as Yes, No
 * or Cancel events with this control as sender, and the Ok button raises Yes. Title and Message
 * are Object-typed properties whose change handlers do nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;

namespace Draverio.Dialogs {
    /// <summary>
    /// MMessageBox.xaml 的交互逻辑。
    /// </summary>
    public partial class MMessageBox : UserControl, IMessageBox {

        /// <summary>
        /// 消息提示的图片。
        /// </summary>
        public static ImageSource Icon_Infomation;
        /// <summary>
        /// 消息错误的图片。
        /// </summary>
        public static ImageSource Icon_Error;
        /// <summary>
        /// 消息疑问的图片。
        /// </summary>
        public static ImageSource Icon_Question;
        /// <summary>
        /// 消息警告的图片。
        /// </summary>
        public static ImageSource Icon_Warning;

        /// <summary>
        /// 初始化图片。
        /// </summary>
        public static void InitializeIcons() {
            // Each pack URI resolves an image resource inside the Draverio.View assembly.
            Icon_Infomation = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Infomation.png"));
            // Freezing makes each bitmap read-only, so every message box on any thread can share
            // the same static image.
            Icon_Infomation.Freeze();
            Icon_Error = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Error.png"));
            Icon_Error.Freeze();
            Icon_Question = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Question.png"));
            Icon_Question.Freeze();
            Icon_Warning = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Warning.png"));
            Icon_Warning.Freeze();
        }

        /// <summary>
        /// 初始化 Draverio.Dialogs.MMessageBox.
        /// </summary>
        public MMessageBox() {
            // The EnumIcon and EnumButton defaults raise no change callback. The icon and button
            // visibility from the XAML therefore stays until each property is set to another
            // value.
            InitializeComponent();
        }

        #region 公开属性

        /// <summary>
        /// 此依赖属性用于公开消息提示框的图标。
        /// </summary>
        public static readonly DependencyProperty EnumIconProperty =
            DependencyProperty.Register("EnumIcon", typeof(Enum_MessageBoxIcon), typeof(MMessageBox),
                new PropertyMetadata(Enum_MessageBoxIcon.Default, OnPropertyChanged_EnumIcon));
        /// <summary>
        /// 指示消息提示框的图标。
        /// </summary>
        public Enum_MessageBoxIcon EnumIcon {
            get { return (Enum_MessageBoxIcon)GetValue(EnumIconProperty); }
            set { SetValue(EnumIconProperty, value); }
        }
        /// <summary>
        /// The type test guards the cast and lets a derived class override the virtual handler.
        /// </summary>
        static void OnPropertyChanged_EnumIcon(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is MMessageBox) {
                ((MMessageBox)d).OnEnumIconChanged(e);
            }
        }
        /// <summary>
        /// <see cref="EnumIcon"/>依赖属性的更改事件。
        /// </summary>
        protected virtual void OnEnumIconChanged(DependencyPropertyChangedEventArgs e) {
            // Each of the four named icons shows its shared image. Any other value, Default
            // included, clears the source and collapses the image so it takes no layout space.
            switch (this.EnumIcon) {
            case Enum_MessageBoxIcon.Error:
                UI_Icon.Source = Icon_Error;
                UI_Icon.Visibility = Visibility.Visible;
                break;
            case Enum_MessageBoxIcon.Question:
                UI_Icon.Source = Icon_Question;
                UI_Icon.Visibility = Visibility.Visible;
                break;
            case Enum_MessageBoxIcon.Warning:
                UI_Icon.Source = Icon_Warning;
                UI_Icon.Visibility = Visibility.Visible;
                break;
            case Enum_MessageBoxIcon.Infomation:
                UI_Icon.Source = Icon_Infomation;
                UI_Icon.Visibility = Visibility.Visible;
                break;
            default:
                UI_Icon.Source = null;
                UI_Icon.Visibility = Visibility.Collapsed;
                break;
            }
        }

        /// <summary>
        /// 此依赖属性用于公开消息提示框的按钮。
        /// </summary>
        public static readonly DependencyProperty EnumButtonProperty =
            DependencyProperty.Register("EnumButton", typeof(Enum_MessageBoxButton), typeof(MMessageBox),
                new PropertyMetadata(Enum_MessageBoxButton.Default, OnPropertyChanged_EnumButton));
        /// <summary>
        /// 指示消息提示框的按钮。
        /// </summary>
        public Enum_MessageBoxButton EnumButton {
            get { return (Enum_MessageBoxButton)GetValue(EnumButtonProperty); }
            set { SetValue(EnumButtonProperty, value); }
        }
        static void OnPropertyChanged_EnumButton(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is MMessageBox) {
                ((MMessageBox)d).OnEnumButtonChanged(e);
            }
        }
        /// <summary>
        /// <see cref="EnumButton"/>依赖属性的更改事件。
        /// </summary>
        protected virtual void OnEnumButtonChanged(DependencyPropertyChangedEventArgs e) {
            // Each button is tested with a bit mask, so combined values work. Example: Yes | No
            // shows exactly those two and collapses Ok and Cancel. A value with none of these bits
            // hides all four buttons.
            this.UI_Yes.Visibility = (this.EnumButton & Enum_MessageBoxButton.Yes) != 0 ? Visibility.Visible : Visibility.Collapsed;
            this.UI_No.Visibility = (this.EnumButton & Enum_MessageBoxButton.No) != 0 ? Visibility.Visible : Visibility.Collapsed;
            this.UI_Ok.Visibility = (this.EnumButton & Enum_MessageBoxButton.Ok) != 0 ? Visibility.Visible : Visibility.Collapsed;
            this.UI_Cancel.Visibility = (this.EnumButton & Enum_MessageBoxButton.Cancel) != 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// 此依赖属性用于公开消息提示框的标题。
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(Object), typeof(MMessageBox),
                new PropertyMetadata(String.Empty, OnPropertyChanged_Title));
        /// <summary>
        /// 指示消息提示框的标题。
        /// </summary>
        public Object Title {
            // The type is Object, so a string or any other content can be set. The registered
            // default is an empty string.
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        static void OnPropertyChanged_Title(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is MMessageBox) {
                ((MMessageBox)d).OnTitleChanged(e);
            }
        }
        /// <summary>
        /// <see cref="Title"/>依赖属性的更改事件。
        /// </summary>
        protected virtual void OnTitleChanged(DependencyPropertyChangedEventArgs e) {
        }

        /// <summary>
        /// 此依赖属性用于公开消息提示框的信息。
        /// </summary>
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(Object), typeof(MMessageBox),
                new PropertyMetadata(String.Empty, OnPropertyChanged_Message));
        /// <summary>
        /// 指示消息提示框的信息。
        /// </summary>
        public Object Message {
            get { return GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }
        static void OnPropertyChanged_Message(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is MMessageBox) {
                ((MMessageBox)d).OnMessageChanged(e);
            }
        }
        /// <summary>
        /// <see cref="Message"/>依赖属性的更改事件。
        /// </summary>
        protected virtual void OnMessageChanged(DependencyPropertyChangedEventArgs e) {
        }

        #endregion
        #region 事件

        /// <summary>
        /// 消息提示框发生是的事件。
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// 消息提示框发生否的事件。
        /// </summary>
        public event RoutedEventHandler No;
        /// <summary>
        /// 消息提示框取消的事件。
        /// </summary>
        public event RoutedEventHandler Cancel;

        #endregion
        #region 回调

        /// <summary>
        /// The null-conditional call skips raising the event when no handler is attached. The
        /// click's routed arguments are passed on, but the sender becomes this control instead of
        /// the button.
        /// </summary>
        private void UI_Yes_Click(Object sender, RoutedEventArgs e) {
            this.Yes?.Invoke(this, e);
        }
        private void UI_No_Click(Object sender, RoutedEventArgs e) {
            this.No?.Invoke(this, e);
        }
        private void UI_Ok_Click(Object sender, RoutedEventArgs e) {
            // Ok raises Yes, so a handler cannot tell an Ok click from a Yes click by the event
            // alone.
            this.Yes?.Invoke(this, e);
        }
        private void UI_Cancel_Click(Object sender, RoutedEventArgs e) {
            // Cancel is raised here from the Cancel button's click, with the same arguments passed
            // through.
            this.Cancel?.Invoke(this, e);
        }

        #endregion
    }
}
