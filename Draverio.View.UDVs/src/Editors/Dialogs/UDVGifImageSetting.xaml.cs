/*
 * Shows the file panel only while the bound Core is a GIF image and lets the user pick the
 * animation file for it. Core changes reach OnCoreChanged through the static callback, and the
 * browse button writes the chosen path straight into the image's Filename.
 */
using Draverio.Common.UDVs.Objects;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVGifImageSetting.xaml 的交互逻辑：动画图片的文件。
    /// </summary>
    public partial class UDVGifImageSetting : UserControl
    {
        public UDVGifImageSetting()
        {
            InitializeComponent();
        }

        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVGifImageSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVGifImageSetting) ((UDVGifImageSetting)d).OnCoreChanged(e);
        }
        /// <summary>
        /// Only a GIF image shows the panel.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            Visibility = Core is IUDVGifImage ? Visibility.Visible : Visibility.Collapsed;
        }

        private void BN_GetFile_Click(object sender, RoutedEventArgs e)
        {
            // Any other Core, or none, makes the button do nothing.
            IUDVGifImage gif = Core as IUDVGifImage;
            if (gif == null) return;
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "gif动画文件(*.gif)|*.gif";
            // ShowDialog returns a nullable bool, so comparing with true treats both cancel and a
            // dismissed dialog as no choice, leaving Filename unchanged.
            if (dialog.ShowDialog() == true)
                gif.Filename = dialog.FileName;
        }
    }
}
