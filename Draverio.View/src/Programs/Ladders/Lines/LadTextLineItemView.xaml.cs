/*
 * Renders one list entry as three text blocks, TL_Name, TL_Sub and TL_Desc, whose contents depend
 * on which interfaces the DataContext implements, and recolors them for the selected state. A
 * DataContext change runs UpdateBase to fill the text and then UpdateSelect to pick brushes. An
 * IsSelected change runs only UpdateSelect. The three static brushes are shared by every instance,
 * which is why the static constructor freezes them once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Draverio.Common.Programs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.View.Programs.Ladders.Rulers;

namespace Draverio.View.Programs.Ladders.Lines
{
    /// <summary>
    /// LadTextLineItemView.xaml 的交互逻辑
    /// </summary>
    public partial class LadTextLineItemView
        : UserControl
    {
        public static Brush Background_Selected = new SolidColorBrush(Color.FromArgb(255, 0x72, 0x81, 0xc3));
        public static Brush Foreground_Description = new SolidColorBrush(Color.FromArgb(255, 0x20, 0x80, 0x20));
        public static Brush Foreground_Special = new SolidColorBrush(Color.FromArgb(255, 0x20, 0x20, 0x80));

        /// <summary>
        /// Freezing makes these shared brushes read-only, so an attempt to change one throws
        /// instead of silently restyling every entry that uses it. Frozen brushes may also be used
        /// from any thread.
        /// </summary>
        static LadTextLineItemView()
        {
            Background_Selected.Freeze();
            Foreground_Description.Freeze();
            Foreground_Special.Freeze();
        }

        public LadTextLineItemView()
            : base()
        {
            // UpdateSelect writes to TL_Name and TL_Desc, which exist only after
            // InitializeComponent, so it must come after this call. Because IsSelected starts
            // false, this first call applies the unselected brushes.
            InitializeComponent();

            UpdateSelect();
        }

        #region IsSelected

        /// <summary>
        /// Registered with a default of false. The static callback forwards each change to the
        /// virtual OnIsSelectedChanged, which derived classes can override.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(LadTextLineItemView), new PropertyMetadata(false, OnPropertyChanged_IsSelected));
        internal bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
        static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadTextLineItemView sd) sd.OnIsSelectedChanged(e);
        }
        /// <summary>
        /// Selection affects only brushes, so the text built by UpdateBase is not rebuilt here.
        /// </summary>
        protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateSelect();
        }
        #endregion

        #region Methods

        /// <summary>
        /// The type checks are separate ifs, not else-ifs. An object that implements several of
        /// these interfaces passes through every matching block, and the last block to set a
        /// property wins. A property that a matching block doesn't touch keeps its earlier value.
        /// If nothing matches, the name and description end up empty from the clears, but TL_Sub
        /// keeps its old text and visibility.
        /// </summary>
        protected void UpdateBase()
        {
            // Clearing the inlines drops any runs left over from the previous DataContext.
            // Exceptions from the clear are swallowed so the rest of the update still runs.
            try
            {
                TL_Name.Inlines.Clear();
                TL_Desc.Inlines.Clear();
            }
            catch (Exception) { }
            if (this.DataContext is Draverio.Common.Programs.Ladders.ILadUnitType unit)
            {
                this.TL_Name.Text = unit.Name;
                this.TL_Desc.Text = unit.Description;
                this.TL_Sub.Visibility = Visibility.Collapsed;
            }
            if (this.DataContext is IValBaseType bas)
            {
                this.TL_Name.Text = bas.E.ToString();
                this.TL_Desc.Text = bas.Description;
                this.TL_Sub.Visibility = Visibility.Collapsed;
            }
            if (this.DataContext is IValInfo info)
            {
                this.TL_Name.Text = info.Address;
                this.TL_Sub.Text = info.Label;
                this.TL_Desc.Text = info.Comment;
                this.TL_Sub.Visibility = string.IsNullOrEmpty(info.Label) ? Visibility.Collapsed : Visibility.Visible;
            }
            if (this.DataContext is IValInputKey key)
            {
                // When Info is an IValInfo, the address, label and comment are filled first. The
                // key kind may then replace the name or the sub line.
                if (key.Info is IValInfo info2)
                {
                    this.TL_Name.Text = info2.Address;
                    this.TL_Sub.Text = info2.Label;
                    this.TL_Desc.Text = info2.Comment;
                    this.TL_Sub.Visibility = string.IsNullOrEmpty(info2.Label) ? Visibility.Collapsed : Visibility.Visible;
                    if (key.E == Enum_IValInputKey.BitWord)
                    {
                        // With Argument 4 and Address X0, the name becomes K4X0.
                        this.TL_Name.Text = string.Format("K{0}{1}", key.Argument, info2.Address);
                    }
                    if (key.E == Enum_IValInputKey.WordBit)
                    {
                        // The {1:X} format prints the argument in hexadecimal, so Address D0 with
                        // Argument 10 gives D0.A.
                        this.TL_Name.Text = string.Format("{0}.{1:X}", info2.Address, key.Argument);
                    }
                    if (key.E == Enum_IValInputKey.V)
                    {
                        // A negative Argument takes its format from Resources and leaves the
                        // number out. Otherwise Address D0 with Argument 2 gives D0V2.
                        if (key.Argument < 0) this.TL_Name.Text = string.Format(Draverio.Common.Properties.Resources.Format_OffsetV_0Addr, info2.Address);
                        else this.TL_Name.Text = string.Format("{0}V{1}", info2.Address, key.Argument);
                    }
                    if (key.E == Enum_IValInputKey.Z)
                    {
                        // Follows the same rule as the V case, with the letter Z.
                        if (key.Argument < 0) this.TL_Name.Text = string.Format(Draverio.Common.Properties.Resources.Format_OffsetZ_0Addr, info2.Address);
                        else this.TL_Name.Text = string.Format("{0}Z{1}", info2.Address, key.Argument);
                    }
                    if (key.E == Enum_IValInputKey.Label && key.InputText != null)
                    {
                        // A label key found by a part of the label (ValSystem's label search
                        // sets InputText and MatchIndex). This drops the plain label set above, so the runs below replace it
                        // instead of following it.
                        this.TL_Sub.Text = string.Empty;
                        // Example: Label MotorStart, MatchIndex 2 and InputText tor give the runs
                        // Mo, bold tor and Start. The bold run shows InputText itself rather than
                        // the matched slice of the label, so it keeps the casing of InputText.
                        if (key.MatchIndex > 0)
                        {
                            var se1 = new Run() { Text = info2.Label.SafeSub(0, key.MatchIndex), FontWeight = FontWeights.Normal };
                            this.TL_Sub.Inlines.Add(se1);
                        }
                        var run = new Run() { Text = key.InputText, FontWeight = FontWeights.Bold };
                        this.TL_Sub.Inlines.Add(run);
                        // The tail run is added only when text remains after the match, so a match
                        // that ends at the label's end adds no tail.
                        if (key.MatchIndex + key.InputText.Length < info2.Label.Length)
                        {
                            var se1 = new Run() { Text = info2.Label.SafeSub(key.MatchIndex + key.InputText.Length), FontWeight = FontWeights.Normal };
                            this.TL_Sub.Inlines.Add(se1);
                        }
                    }
                }
                else if (key.Bas != null)
                {
                    // This branch is reached only when Info is not an IValInfo. The name then
                    // comes from the base type, and for BitWord and WordBit it is reformatted
                    // through resource strings.
                    this.TL_Name.Text = key.Bas.E.ToString();
                    this.TL_Desc.Text = key.Bas.Description;
                    this.TL_Sub.Visibility = Visibility.Collapsed;
                    if (key.E == Enum_IValInputKey.BitWord)
                    {
                        this.TL_Name.Text = string.Format(Draverio.Common.Properties.Resources.Format_BitWord_0Base, key.Bas.E);
                    }
                    if (key.E == Enum_IValInputKey.WordBit)
                    {
                        this.TL_Name.Text = string.Format(Draverio.Common.Properties.Resources.Format_WordBit_0Base, key.Bas.E);
                    }
                }
            }
            // TL_Sub.Visibility is not set here, so the sub line stays shown or hidden as the
            // previous DataContext left it.
            if (this.DataContext is ISpecialInputKey spe)
            {
                this.TL_Name.Text = spe.Text;
                this.TL_Sub.Text = spe.Comment;
                this.TL_Desc.Text = string.Empty;
            }
            if (this.DataContext is Draverio.Common.Programs.Ladders.ILad lad)
            {
                this.TL_Name.Text = lad.Name;
                this.TL_Desc.Text = lad.Comment;
                this.TL_Sub.Visibility = Visibility.Collapsed;
            }
            if (this.DataContext is IFunc func)
            {
                this.TL_Name.Text = func.Name;
                this.TL_Desc.Text = func.Comment;
                this.TL_Sub.Visibility = Visibility.Collapsed;
            }
            if (this.DataContext is Draverio.Common.Programs.STs.ISt st)
            {
                this.TL_Name.Text = st.Name;
                this.TL_Desc.Text = string.Empty;
                this.TL_Sub.Visibility = Visibility.Collapsed;
            }
            if (this.DataContext is Draverio.Common.Programs.Modbuses.IModbus modbus)
            {
                this.TL_Name.Text = modbus.Name;
                this.TL_Desc.Text = modbus.Comment;
                this.TL_Sub.Visibility = Visibility.Collapsed;
            }
            if (this.DataContext is Draverio.Common.Programs.Modbuses.ISDOModbus modbus2)
            {
                this.TL_Name.Text = modbus2.Name;
                this.TL_Desc.Text = string.Empty;
                this.TL_Sub.Visibility = Visibility.Collapsed;
            }
            if (this.DataContext is Draverio.Common.Programs.PlsBlocks.IPlsBlockImage pls)
            {
                this.TL_Name.Text = pls.Name;
                // When Ps is null, the description is empty.
                this.TL_Desc.Text = pls.Ps?.ToString() ?? string.Empty;
                this.TL_Sub.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Selected entries get white text on Background_Selected. Unselected entries get a black
        /// name, a transparent background and Foreground_Description for the description. A V, Z,
        /// BitWord or WordBit key with a negative Argument gets Foreground_Special on its name
        /// instead. TL_Sub is never given a brush here.
        /// </summary>
        protected void UpdateSelect()
        {
            if (this.IsSelected)
            {
                // The chained assignment evaluates right to left, so all three receive the same
                // White brush.
                this.Foreground = this.TL_Name.Foreground = this.TL_Desc.Foreground = Brushes.White;
                this.Background = Background_Selected;
            }
            else
            {
                this.Foreground = this.TL_Name.Foreground = Brushes.Black;
                this.Background = Brushes.Transparent;
                this.TL_Desc.Foreground = Foreground_Description;

                if (this.DataContext is IValInputKey key)
                {
                    if (key.E == Enum_IValInputKey.V || key.E == Enum_IValInputKey.Z ||
                        key.E == Enum_IValInputKey.BitWord || key.E == Enum_IValInputKey.WordBit)
                    {
                        if (key.Argument < 0) this.TL_Name.Foreground = Foreground_Special;
                    }
                }
            }
        }
        #endregion
        #region OnPropertyChanged

        /// <summary>
        /// This fires on every effective DataContext change, including one inherited from a parent.
        /// UpdateSelect must run again here as well, because the negative-argument coloring depends
        /// on the new key and not only on IsSelected.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == FrameworkElement.DataContextProperty)
            {
                this.UpdateBase();
                this.UpdateSelect();
            }
        }
        #endregion
    }
}
