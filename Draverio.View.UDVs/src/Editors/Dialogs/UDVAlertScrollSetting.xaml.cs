/*
 * Edits the scroll-specific settings of an alert object held in Core: item margins, scroll
 * direction, time order and the text font. Assigning Core first writes the margin fields back into
 * the previous object through SaveCore, then loads the new one through LoadCore. The two margin
 * properties therefore act as a buffer that is flushed only when Core is replaced. Direction and
 * order go straight into Core from the radio-button handlers, and the font is edited in place on
 * Core's text template through a Windows Forms font dialog. The control hides itself whenever Core
 * is not an IUDVAlertScroll.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// Interaction logic for UDVAlertScrollSetting.xaml
    /// </summary>
    public partial class UDVAlertScrollSetting : System.Windows.Controls.UserControl
    {
        public UDVAlertScrollSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Accepts any IUDVObject, but only values that are IUDVAlertScroll are loaded, saved and
        /// make the control visible.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVAlertScrollSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVAlertScrollSetting)
                ((UDVAlertScrollSetting)d).OnCoreChanged(e);
        }

        /// <summary>
        /// Runs after the new value is stored, so Core already returns e.NewValue here.
        /// </summary>
        private void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The old object is saved before the new one is loaded because LoadCore overwrites
            // HorizontalMargin and VerticalMargin. In the reverse order the edits made for the old
            // object would be lost and the new object's values would be written into it.
            if (e.OldValue is IUDVAlertScroll)
            {
                IUDVAlertScroll value = (IUDVAlertScroll)e.OldValue;
                SaveCore(value);
            }
            if (e.NewValue is IUDVAlertScroll)
            {
                IUDVAlertScroll value = (IUDVAlertScroll)e.NewValue;
                LoadCore(value);
            }
            // Covers Core set to null or to a non-scroll object: both collapse the control, and
            // LoadCore has not run for such a value.
            Visibility = (Core is IUDVAlertScroll) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Holds the total horizontal spacing, the sum of the left and right item margins. The
        /// change callback does nothing, so edits stay here until SaveCore copies them out.
        /// </summary>
        public static readonly DependencyProperty HorizontalMarginProperty = DependencyProperty.Register("HorizontalMargin", typeof(int), typeof(UDVAlertScrollSetting), new PropertyMetadata(0, OnPropertyChanged_HorizontalMargin));
        public int HorizontalMargin
        {
            get { return (int)GetValue(HorizontalMarginProperty); }
            set { SetValue(HorizontalMarginProperty, value); }
        }

        private static void OnPropertyChanged_HorizontalMargin(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVAlertScrollSetting)
                ((UDVAlertScrollSetting)d).OnHorizontalMarginChanged(e);
        }

        private void OnHorizontalMarginChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty VerticalMarginProperty = DependencyProperty.Register("VerticalMargin", typeof(int), typeof(UDVAlertScrollSetting), new PropertyMetadata(0, OnPropertyChanged_VerticalMargin));
        public int VerticalMargin
        {
            get { return (int)GetValue(VerticalMarginProperty); }
            set { SetValue(VerticalMarginProperty, value); }
        }

        private static void OnPropertyChanged_VerticalMargin(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVAlertScrollSetting)
                ((UDVAlertScrollSetting)d).OnVerticalMarginChanged(e);
        }

        private void OnVerticalMarginChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Copies the object's settings into the control. Null templates are replaced with fresh
        /// instances first, so loading also changes the object.
        /// </summary>
        protected void LoadCore(IUDVAlertScroll core)
        {
            if (core == null)
                return;
            if (core.ItemTemplate == null)
                core.ItemTemplate = new UDVContentControl();
            if (core.TextTemplate == null)
                core.TextTemplate = new UDVTextItem();
            // Margins are read only from Left and Top and truncated to int: Left 3.7 gives 7.4,
            // stored as 7, and Top 4.6 becomes 4.
            HorizontalMargin = (int)(core.ItemTemplate.Margin.Left * 2);
            VerticalMargin = (int)core.ItemTemplate.Margin.Top;
            // A direction or order value other than the two listed cases leaves the radio buttons
            // as they were.
            switch (core.Direction)
            {
                case Enum_UDVAlertScrollDirection.ToLeft:
                    RX_Left.IsChecked = true;
                    break;
                case Enum_UDVAlertScrollDirection.ToRight:
                    RX_Right.IsChecked = true;
                    break;
            }
            switch (core.Order)
            {
                case Enum_UDVAlertScrollOrder.TimeIncrease:
                    RX_Inc.IsChecked = true;
                    break;
                case Enum_UDVAlertScrollOrder.TimeDecrease:
                    RX_Dec.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Writes only the margin buffer back. Direction, order and font are not touched here
        /// because their handlers already wrote them into Core.
        /// </summary>
        protected void SaveCore(IUDVAlertScroll core)
        {
            if (core == null)
                return;
            if (core.ItemTemplate == null)
                core.ItemTemplate = new UDVContentControl();
            if (core.TextTemplate == null)
                core.TextTemplate = new UDVTextItem();
            // Splits the horizontal total evenly and uses the vertical value for both top and
            // bottom: HorizontalMargin 7 and VerticalMargin 4 give Left 3.5, Top 4, Right 3.5,
            // Bottom 4.
            core.ItemTemplate.Margin = new Thickness(HorizontalMargin / 2d, VerticalMargin, HorizontalMargin / 2d, VerticalMargin);
        }

        /// <summary>
        /// Edits the text template of the current Core directly, creating one if it is missing.
        /// Nothing happens when Core is not a scroll object.
        /// </summary>
        private void BN_Font_Click(object sender, RoutedEventArgs e)
        {
            IUDVAlertScroll core = Core as IUDVAlertScroll;
            if (core == null)
                return;
            IUDVTextItem texttemplate = core.TextTemplate;
            if (texttemplate == null)
                core.TextTemplate = texttemplate = new UDVTextItem();
            using (FontDialog fd = new FontDialog())
            {
                // Bold and Italic flags are both carried over, so a template with both opens the
                // dialog as bold italic.
                System.Drawing.FontStyle fs = System.Drawing.FontStyle.Regular;
                if ((texttemplate.FontStyle & UDVFontStyle.Italic) != 0)
                    fs |= System.Drawing.FontStyle.Italic;
                if ((texttemplate.FontStyle & UDVFontStyle.Bold) != 0)
                    fs |= System.Drawing.FontStyle.Bold;
                var font = new System.Drawing.Font(texttemplate.FontFamily.ToString(), (float)texttemplate.FontSize, fs);
                fd.Font = font;
                fd.Color = System.Drawing.Color.Black;
                // On cancel the template is left unchanged. On OK the family, style and size are
                // replaced together, with the family taken by its name.
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    UDVFontStyle uFontStyle = UDVFontStyle.Normal;
                    if ((fd.Font.Style & System.Drawing.FontStyle.Italic) != 0)
                        uFontStyle = UDVFontStyle.Italic;
                    if ((fd.Font.Style & System.Drawing.FontStyle.Bold) != 0)
                        uFontStyle = UDVFontStyle.Bold;
                    texttemplate.FontFamily = new System.Windows.Media.FontFamily(fd.Font.FontFamily.Name);
                    texttemplate.FontStyle = uFontStyle;
                    texttemplate.FontSize = fd.Font.Size;
                }
            }
        }

        /// <summary>
        /// The four Checked handlers write the chosen radio button straight into Core. Unlike the
        /// margins, the choice takes effect at once and does not wait for SaveCore.
        /// </summary>
        private void RX_Left_Checked(object sender, RoutedEventArgs e)
        {
            IUDVAlertScroll core = Core as IUDVAlertScroll;
            if (core == null)
                return;
            core.Direction = Enum_UDVAlertScrollDirection.ToLeft;
        }

        private void RX_Right_Checked(object sender, RoutedEventArgs e)
        {
            IUDVAlertScroll core = Core as IUDVAlertScroll;
            if (core == null)
                return;
            core.Direction = Enum_UDVAlertScrollDirection.ToRight;
        }

        private void RX_Inc_Checked(object sender, RoutedEventArgs e)
        {
            IUDVAlertScroll core = Core as IUDVAlertScroll;
            if (core == null)
                return;
            core.Order = Enum_UDVAlertScrollOrder.TimeIncrease;
        }

        private void RX_Dec_Checked(object sender, RoutedEventArgs e)
        {
            IUDVAlertScroll core = Core as IUDVAlertScroll;
            if (core == null)
                return;
            core.Order = Enum_UDVAlertScrollOrder.TimeDecrease;
        }
    }
}
