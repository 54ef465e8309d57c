/*
 * Displays one completion candidate as a row: its icon, its description, and its header with the
 * matched part in heavy weight. The row rebuilds its content whenever DataContext changes. It
 * restyles the header font and background when IsSelected changes or the row becomes visible.
 */
using Draverio.Common.UI.Fonts;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Draverio.View.Programs.FuncBlocks.Completes
{
    /// <summary>
    /// CodeCompleteItemView.xaml の相互作用ロジック
    /// </summary>
    public partial class CodeCompleteItemView : UserControl
    {

        /// <summary>
        /// 選択時背景色。
        /// </summary>
        public static Brush Background_Selected;

        /// <summary>
        /// 非選択時背景色。
        /// </summary>
        public static Brush Background_Default;

        static CodeCompleteItemView()
        {
            // Both brushes are frozen static instances shared by every row instead of being
            // allocated per row.
            Background_Selected = new SolidColorBrush(Color.FromArgb(255, 32, 32, 168));
            Background_Default = Brushes.Transparent;

            Background_Selected.Freeze();
            Background_Default.Freeze();
        }

        /// <summary>
        /// 補完表示アイテムを作成する。
        /// </summary>
        public CodeCompleteItemView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 選択状態。
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)this.GetValue(IsSelectedProperty); }
            set { this.SetValue(IsSelectedProperty, value); }

        }

        /// <summary>
        /// Dependency property 選択状態。
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(CodeCompleteItemView),
                new PropertyMetadata(false, OnPropertyChanged_IsSelected));

        private static void OnPropertyChanged_IsSelected(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Static callback required by the dependency property; it forwards to the instance so
            // subclasses can override OnIsSelectedChanged.
            if (d is CodeCompleteItemView)
                ((CodeCompleteItemView)d).OnIsSelectedChanged(e);
        }

        protected virtual void OnIsSelectedChanged(DependencyPropertyChangedEventArgs e)
        {
            // Header font comes from the application font settings for completion lists, chosen by
            // selection state, and the row background then switches to match.
            Draverio.Common.App.FS[Enum_FontUsage.FuncBlockCompletation, IsSelected ? Enum_FontStatus.Selected : Enum_FontStatus.Default]
                .Apply(this.TL_Header, Enum_ApplyAttribute.All);
            
            this.Background = IsSelected ? Background_Selected : Background_Default;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == FrameworkElement.DataContextProperty)
            {
                if (this.DataContext is CodeCompleteItem)
                {
                    var ca = (CodeCompleteItem)this.DataContext;
                    this.UI_Icon.Source = ca.Icon;
                    this.TL_Desc.Text = ca.Description;

                    // Header is split into up to three runs around the match. Example: Header
                    // "MotorSpeed", HitStart 5, HitLength 5 gives "Motor" plain and "Speed" heavy;
                    // no tail run is added because 5 + 5 is not less than 10.
                    this.TL_Header.Inlines.Clear();

                    if (ca.HitStart > 0)
                    {
                        var ru0 = new Run()
                        {
                            Text = ca.Header.SafeSub(0, ca.HitStart),
                        };
                        this.TL_Header.Inlines.Add(ru0);
                    }

                    if (ca.HitLength > 0)
                    {
                        var ru = new Run()
                        {
                            Text = ca.Header.SafeSub(ca.HitStart, ca.HitLength)
                        };
                        ru.FontWeight = FontWeights.Heavy;
                        this.TL_Header.Inlines.Add(ru);
                    }

                    if (ca.HitStart + ca.HitLength < ca.Header.Length)
                    {
                        var ru2 = new Run()
                        {
                            Text = ca.Header.SafeSub(ca.HitStart + ca.HitLength),
                        };
                        this.TL_Header.Inlines.Add(ru2);
                    }
                }
                else
                {
                    // Any other DataContext, including null, clears the icon, description and
                    // header so no earlier candidate stays visible.
                    this.UI_Icon.Source = null;
                    this.TL_Desc.Text = string.Empty;

                    this.TL_Header.Inlines.Clear();
                }
            }

            if (e.Property == UIElement.IsVisibleProperty)
            {
                // The selection callback runs only when IsSelected actually changes, not for its
                // default false, so the font is also applied when the row is shown; this covers
                // rows that were never selected.
                if (IsVisible)
                {
                    Draverio.Common.App.FS[Enum_FontUsage.FuncBlockCompletation, IsSelected ? Enum_FontStatus.Selected : Enum_FontStatus.Default]
                        .Apply(this.TL_Header, Enum_ApplyAttribute.All);
                }
            }
        }
    }
}
