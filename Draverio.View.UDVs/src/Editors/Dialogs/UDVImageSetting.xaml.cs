/*
 * Edits an image's resource and stretch mode. Core has no change callback, so this panel doesn't
 * set its own visibility. The Select button opens the project's image picker and applies the
 * chosen node to the image.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Objects;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVImageSetting.xaml 的交互逻辑：图片的素材与拉伸方式。
    /// </summary>
    public partial class UDVImageSetting : UserControl
    {
        public UDVImageSetting()
        {
            InitializeComponent();
        }

        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVImageSetting), new PropertyMetadata(null));

        /// <summary>
        /// Every Stretch value, built once per control for the stretch choice list.
        /// </summary>
        public Stretch[] StretchList { get; } = Enum.GetValues(typeof(Stretch)).Cast<Stretch>().ToArray();

        /// <summary>
        /// The picture is chosen from the project's image resources; cancelling keeps the old one.
        /// </summary>
        private void BN_Select_Click(object sender, RoutedEventArgs e)
        {
            IUDVImage image = Core as IUDVImage;
            // A Core that is not an image makes the button do nothing.
            if (image == null) return;
            var tree = App.MC.UDVImageSelect();
            if (tree != null)
                image.SetResource(tree);
        }
    }
}
