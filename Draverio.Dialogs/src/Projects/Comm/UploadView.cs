/*
 * Maps two flag enums onto check boxes in both directions. EnumSelect drives CB_00 to CB_03 and
 * EnumConfig drives CB_10, while the boxes' Checked and Unchecked handlers rebuild the flags
 * through Iv0x and Iv1x. A change from either side therefore loops back through the other, and
 * isupdatingboxes breaks that loop for the selection boxes. IsComparing locks the selection boxes
 * and pins the selection to All.
 */
using Draverio.Common.Comm.Uploads;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Comm
{
    public partial class UploadView : UserControl
    {
        #region EnumSelect

        /// <summary>
        /// Set while OnEnumSelectChanged updates the boxes.
        /// </summary>
        private bool isupdatingboxes;

        public Enum_UploadSelect EnumSelect
        {
            get { return (Enum_UploadSelect)GetValue(EnumSelectProperty); }
            set { SetValue(EnumSelectProperty, value); }
        }

        public static readonly DependencyProperty EnumSelectProperty = DependencyProperty.Register("EnumSelect", typeof(Enum_UploadSelect), typeof(UploadView), new PropertyMetadata(Enum_UploadSelect.None, OnPropertyChanged_EnumSelect));

        private static void OnPropertyChanged_EnumSelect(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UploadView)
            {
                ((UploadView)d).OnEnumSelectChanged(e);
            }
        }

        protected virtual void OnEnumSelectChanged(DependencyPropertyChangedEventArgs e)
        {
            // Each IsChecked assignment can raise Checked or Unchecked; Iv0x ignores them while
            // the boxes are set here, so boxes not yet updated cannot rewrite EnumSelect.
            isupdatingboxes = true;
            // For example, checking only CB_00 makes Iv0x store All together with Comment,
            // Initialize and Setting. This callback then checks CB_01, CB_02 and CB_03 as well.
            CB_00.IsChecked = (EnumSelect & Enum_UploadSelect.All) != Enum_UploadSelect.None;
            CB_01.IsChecked = (EnumSelect & Enum_UploadSelect.Comment) != Enum_UploadSelect.None;
            CB_02.IsChecked = (EnumSelect & Enum_UploadSelect.Initialize) != Enum_UploadSelect.None;
            CB_03.IsChecked = (EnumSelect & Enum_UploadSelect.Setting) != Enum_UploadSelect.None;
            isupdatingboxes = false;

            // These enabled states repeat the rules of OnIsComparingChanged, so they stay correct
            // when EnumSelect changes during compare mode. CB_01 and CB_02 are usable only while
            // EnumSelect shares bits with All.
            CB_00.IsEnabled = !IsComparing;
            CB_01.IsEnabled = !IsComparing && (EnumSelect & Enum_UploadSelect.All) != Enum_UploadSelect.None;
            CB_02.IsEnabled = !IsComparing && (EnumSelect & Enum_UploadSelect.All) != Enum_UploadSelect.None;
            CB_03.IsEnabled = !IsComparing;
        }

        #endregion EnumSelect

        #region EnumConfig

        public Enum_UploadConfig EnumConfig
        {
            get { return (Enum_UploadConfig)GetValue(EnumConfigProperty); }
            set { SetValue(EnumConfigProperty, value); }
        }

        public static readonly DependencyProperty EnumConfigProperty = DependencyProperty.Register("EnumConfig", typeof(Enum_UploadConfig), typeof(UploadView), new PropertyMetadata(Enum_UploadConfig.None, OnPropertyChanged_EnumConfig));

        private static void OnPropertyChanged_EnumConfig(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UploadView)
            {
                ((UploadView)d).OnEnumConfigChanged(e);
            }
        }

        /// <summary>
        /// This callback has no guard. When CB_10's state changes, it raises Checked or Unchecked,
        /// and Iv1x rebuilds EnumConfig from CB_10 alone, leaving only BackWork or None.
        /// </summary>
        protected virtual void OnEnumConfigChanged(DependencyPropertyChangedEventArgs e)
        {
            CB_10.IsChecked = (EnumConfig & Enum_UploadConfig.BackWork) != Enum_UploadConfig.None;
        }

        #endregion EnumConfig

        #region IsComparing

        public bool IsComparing
        {
            get { return (bool)GetValue(IsComparingProperty); }
            set { SetValue(IsComparingProperty, value); }
        }

        public static readonly DependencyProperty IsComparingProperty = DependencyProperty.Register("IsComparing", typeof(bool), typeof(UploadView), new PropertyMetadata(false, OnPropertyChanged_IsComparing));

        private static void OnPropertyChanged_IsComparing(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UploadView)
            {
                ((UploadView)d).OnIsComparingChanged(e);
            }
        }

        /// <summary>
        /// Entering compare mode disables every box and forces the selection to All. Leaving it
        /// restores only the enabled states and keeps whatever selection is current.
        /// </summary>
        protected virtual void OnIsComparingChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsComparing)
            {
                CB_00.IsEnabled = false;
                CB_01.IsEnabled = false;
                CB_02.IsEnabled = false;
                CB_03.IsEnabled = false;
                // IsComparing is already true at this point, so the EnumSelect callback this
                // triggers also leaves every selection box disabled.
                EnumSelect = Enum_UploadSelect.All;
            }
            else
            {
                CB_00.IsEnabled = true;
                CB_01.IsEnabled = (EnumSelect & Enum_UploadSelect.All) != Enum_UploadSelect.None;
                CB_02.IsEnabled = (EnumSelect & Enum_UploadSelect.All) != Enum_UploadSelect.None;
                CB_03.IsEnabled = true;
            }
        }

        #endregion IsComparing

        public UploadView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds EnumSelect from the current box states. Checking CB_00 adds All plus Comment, Initialize
        /// and Setting, so a full selection holds even while the individual boxes are unchecked.
        /// </summary>
        private void Iv0x()
        {
            if (isupdatingboxes)
                return;
            var value = Enum_UploadSelect.None;
            if (CB_00.IsChecked == true)
                value |= Enum_UploadSelect.All | Enum_UploadSelect.Comment | Enum_UploadSelect.Initialize | Enum_UploadSelect.Setting;
            if (CB_01.IsChecked == true)
                value |= Enum_UploadSelect.Comment;
            if (CB_02.IsChecked == true)
                value |= Enum_UploadSelect.Initialize;
            if (CB_03.IsChecked == true)
                value |= Enum_UploadSelect.Setting;
            // Unchecking CB_00 later does not remove Comment, Initialize or Setting, because their
            // boxes are checked by then and are read back here.
            EnumSelect = value;
        }

        private void Iv1x()
        {
            var value = Enum_UploadConfig.None;
            if (CB_10.IsChecked == true)
                value |= Enum_UploadConfig.BackWork;
            EnumConfig = value;
        }

        /// <summary>
        /// All four selection boxes share these handlers, so a change to any box rebuilds the whole
        /// EnumSelect rather than toggling one flag.
        /// </summary>
        private void CB_0x_Checked(object sender, RoutedEventArgs e) { Iv0x(); }
        private void CB_0x_Unchecked(object sender, RoutedEventArgs e) { Iv0x(); }
        /// <summary>
        /// CB_10 drives EnumConfig the same way, with a single box feeding a single flag.
        /// </summary>
        private void CB_1x_Checked(object sender, RoutedEventArgs e) { Iv1x(); }
        private void CB_1x_Unchecked(object sender, RoutedEventArgs e) { Iv1x(); }
    }
}
