/*
 * Shows one GXW3LadTextLineUnitMatch as a row. UpdateBase writes the unit name into TL_Name, with
 * the typed prefix in red, and the description into TL_Desc, while UpdateSelect colors the row by
 * IsSelected. Both run whenever DataContext changes, and UpdateSelect also runs whenever
 * IsSelected changes.
 */
using Draverio.Common.Programs.Ladders;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Draverio.View.GXWorks3.Lines
{
    /// <summary>
    /// GXW3LadTextLineItemView.xaml の相互作用ロジック
    /// </summary>
    public partial class GXW3LadTextLineItemView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The background for selected rows, shared by every instance and frozen in the static
        /// constructor.
        /// </summary>
        public static Brush Background_Default = new SolidColorBrush(Color.FromArgb(255, 114, 129, 195));
        
        public static Brush Foreground_InputMatch = Brushes.Red;

        /// <summary>
        /// Freezing makes the shared brushes unmodifiable, so one instance can serve every row and
        /// be used from any thread.
        /// </summary>
        static GXW3LadTextLineItemView()
        {
            Background_Default.Freeze();
            Foreground_InputMatch.Freeze();
        }

        public GXW3LadTextLineItemView()
        {
            InitializeComponent();
        }

        #region IsSelected

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            nameof(IsSelected), typeof(bool), typeof(GXW3LadTextLineItemView), new PropertyMetadata(false, OnPropertyChanged_IsSelected));

        /// \~english
        /// <include file="../xmldocs.xml" path="doc/summary[@name='GXW3UnitView-IsSelected']/*"/>
        /// \~japanese
        /// <include file="../xmldocs.xml" path="doc/summary[@name='GXW3UnitView-IsSelected']/*"/>
        /// \~
        internal bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LadTextLineItemView ths)
            {
                ths.OnIsSelectedChanged(e);
            }
        }

        /// \~english
        /// <include file="../xmldocs.xml" path="doc/summary[@name='GXW3UnitView-OnIsSelectedChanged']/*"/>
        /// \~japanese
        /// <include file="../xmldocs.xml" path="doc/summary[@name='GXW3UnitView-OnIsSelectedChanged']/*"/>
        /// \~
        protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateSelect();
        }
        #endregion

        public void UpdateBase()
        {
            // Any exception from clearing is ignored so that the rebuild continues.
            try
            {
                this.TL_Name.Inlines.Clear();
                this.TL_Desc.Inlines.Clear();
            }
            catch(Exception) { }

            // Any other DataContext leaves both text blocks empty.
            if (this.DataContext is GXW3LadTextLineUnitMatch match)
            {
                // Splits the name at the length of the typed text: name Abcd with input ab shows
                // Ab in red and cd in the default color. The name's own casing is shown because
                // matching ignores case.
                var text_match = match.UnitName.Name.SafeSub(0, match.InputText.Length);
                var text_notmatch = match.UnitName.Name.SafeSub(match.InputText.Length);
                this.TL_Name.Inlines.Add(new Run() { Text = text_match, Foreground = Foreground_InputMatch });
                this.TL_Name.Inlines.Add(new Run() { Text = text_notmatch });
                this.TL_Desc.Text = match.UnitName.OriginType.Description;
            }
        }
        protected void UpdateSelect()
        {
            // Selected rows are white on Background_Default; other rows are black on a transparent
            // background.
            if (this.IsSelected)
            {
                this.Foreground = Brushes.White;
                this.Background = Background_Default;
            }
            else
            {
                this.Foreground = Brushes.Black;
                this.Background = Brushes.Transparent;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // A new DataContext rebuilds the text and reapplies the colors, so the row matches its
            // current item and selection.
            if (e.Property == FrameworkElement.DataContextProperty)
            {
                this.UpdateBase();
                this.UpdateSelect();
            }
        }

    }
}
