/*
 * Shows a status icon for a counter item. Setting Core passes the item to the embedded tooltip and
 * then calls Update, which scans the item's arguments, picks the error or info icon, and refreshes
 * the tooltip text. A highlight border appears while the mouse is over the control. Update is
 * public so that callers can refresh the display after changing arguments in place.
 */
using Draverio.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Draverio.Core.Programs.Ladders.LadExs.HSCSs
{
    /// <summary>
    /// HSCSHint.xaml の相互作用ロジック
    /// </summary>
    public partial class HSCSHint : UserControl
    {
        /// <summary>
        /// Both images are loaded once into static fields from the Draverio.View assembly and
        /// shared by every instance.
        /// </summary>
        public static readonly ImageSource Icon_Info = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Infomation.png"));
        public static readonly ImageSource Icon_Error = new BitmapImage(new Uri("pack://application:,,,/Draverio.View;component/Images/Error.png"));
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core), typeof(HSCSItem), typeof(HSCSHint), new PropertyMetadata(null, OnPropertyChanged_Core));
        public HSCSHint()
        {
            this.InitializeComponent();
        }
        public HSCSItem Core
        {
            get { return (HSCSItem)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HSCSHint) ((HSCSHint)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The tooltip needs the item before Update runs, because Update ends by refreshing the
            // tooltip.
            this.UI_Tooltip.Core = this.Core;
            this.Update();
        }

        public void Update()
        {
            ImageSource image = null;
            // With no item the icon source is left null, so no icon is shown.
            if (this.Core != null)
            {
                bool err = false;

                // An argument counts as an error if it has no ladder argument, no value, or a
                // value whose Error is set, and the first such argument stops the scan. The Error
                // check runs only after both null checks pass, so a null Val is never
                // dereferenced.
                foreach (HSCSItemArg i in this.Core.Args)
                {
                    if (i.LadArg == null) err = true;
                    if (i.Val == null) err = true;
                    if (err) break;

                    if (i.Val.Error != null) err = true;
                    if (err) break;
                }

                if (err)
                    image = Icon_Error;
                else
                    image = Icon_Info;
            }

            this.IM_Icon.Source = image;

            this.UI_Tooltip.Update();
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            // The hover border is made visible on enter and collapsed again on leave.
            this.BD_Hover.Visibility = Visibility.Visible;
        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            this.BD_Hover.Visibility = Visibility.Collapsed;
        }

    }
}
