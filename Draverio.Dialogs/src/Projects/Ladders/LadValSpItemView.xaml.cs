/*
 * Renders one entry of the suggestion list. On each DataContext change it writes a name and a
 * description taken from whichever of five program-object kinds the context is, then reapplies the
 * selection colors. IsSelected switches between white text on a blue background and black text
 * with a green description on a transparent background. Both non-stock brushes are shared by all
 * instances and frozen once in the static constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.Dialogs.Projects.Ladders
{
    /// <summary>
    /// LadValSpItemView.xaml 的交互逻辑
    /// </summary>
    public partial class LadValSpItemView : UserControl
    {
        #region Static Resource

        public static Brush Background_Selected;
        public static Brush Foreground_Description;

        #endregion

        #region Static Constructor

        /// <summary>
        /// Freezing makes the shared brushes unmodifiable, so one instance cannot change the colors
        /// of the others.
        /// </summary>
        static LadValSpItemView()
        {
            Background_Selected = new SolidColorBrush(Color.FromArgb(255, 114, 129, 195));
            Foreground_Description = new SolidColorBrush(Color.FromArgb(255, 32, 128, 32));
            Background_Selected.Freeze();
            Foreground_Description.Freeze();
        }

        #endregion

        #region Prop - IsSelected

        /// <summary>
        /// Each change reapplies the colors through UpdateSelect.
        /// </summary>
        internal bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }
        private static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadValSpItemView)
                (d as LadValSpItemView).OnIsSelectedChanged(e);
        }
        protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateSelect();
        }
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(LadValSpItemView)
            , new PropertyMetadata(false, OnPropertyChanged_IsSelected));

        #endregion

        #region Constructor

        public LadValSpItemView()
        {
            InitializeComponent();
            // Applies the unselected colors at construction, because the default false raises no
            // change callback.
            UpdateSelect();
        }

        #endregion

        #region Func

        /// <summary>
        /// The inline collections are cleared before Text is set. The type checks are separate ifs
        /// rather than an else chain, so a context matching several interfaces ends with the last
        /// match's text. When nothing matches, both texts stay cleared and TL_Sub keeps its current
        /// visibility.
        /// </summary>
        protected void UpdateBase()
        {
            try
            {
                TL_Name.Inlines.Clear();
                TL_Desc.Inlines.Clear();
            }
            catch(Exception) { }
            if (DataContext is Common.Programs.Ladders.ILad)
            {
                Common.Programs.Ladders.ILad lad = (Common.Programs.Ladders.ILad)DataContext;
                TL_Name.Text = lad.Name;
                TL_Desc.Text = lad.Comment;
                TL_Sub.Visibility = Visibility.Collapsed;
            }
            if (DataContext is Common.Programs.FuncBlocks.IFunc)
            {
                Common.Programs.FuncBlocks.IFunc func = (Common.Programs.FuncBlocks.IFunc)DataContext;
                TL_Name.Text = func.Name;
                TL_Desc.Text = func.Comment;
                TL_Sub.Visibility = Visibility.Collapsed;
            }
            if (DataContext is Common.Programs.Modbuses.IModbus)
            {
                Common.Programs.Modbuses.IModbus modbus = (Common.Programs.Modbuses.IModbus)DataContext;
                TL_Name.Text = modbus.Name;
                TL_Desc.Text = modbus.Comment;
                TL_Sub.Visibility = Visibility.Collapsed;
            }
            if (DataContext is Common.Programs.Modbuses.ISDOModbus)
            {
                Common.Programs.Modbuses.ISDOModbus sdo = (Common.Programs.Modbuses.ISDOModbus)DataContext;
                TL_Name.Text = sdo.Name;
                // SDO entries have no description, so the description line is emptied.
                TL_Desc.Text = string.Empty;
                TL_Sub.Visibility = Visibility.Collapsed;
            }
            if (DataContext is Common.Programs.PlsBlocks.IPlsBlockImage)
            {
                Common.Programs.PlsBlocks.IPlsBlockImage pls = (Common.Programs.PlsBlocks.IPlsBlockImage)DataContext;
                TL_Name.Text = pls.Name;
                // Pulse-block images show the string form of their Ps value in place of a comment.
                TL_Desc.Text = pls.Ps.ToString();
                TL_Sub.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Selected: the name, the description and the control itself turn white on
        /// Background_Selected. Unselected: the name turns black and the description takes the
        /// shared green brush.
        /// </summary>
        protected void UpdateSelect()
        {
            if (IsSelected)
            {
                Brush fore = TL_Name.Foreground = TL_Desc.Foreground = this.Foreground = Brushes.White;
                Background = Background_Selected;
            }
            else
            {
                Brush fore = TL_Name.Foreground = this.Foreground = Brushes.Black;
                Background = Brushes.Transparent;
                TL_Desc.Foreground = Foreground_Description;
            }
        }

        #endregion

        #region Inherit

        /// <summary>
        /// Only DataContext is handled. Both updates run so the new texts get colors that match the
        /// current selection state.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == DataContextProperty)
            {
                UpdateBase();
                UpdateSelect();
            }
        }

        #endregion
    }
}
