/*
 * Hosts a route simulation for an IUDVRouteSimulator taken from DataContext and chooses what to
 * display from the simulator's Simulated object. With nothing simulated it shows a selector whose
 * events create a G-code or theme simulation and assign it to Simulated. A G-code file gets a
 * player and an editor from App.MC, and a theme gets a player plus a panel for its media, shown
 * side by side in a split grid or alone. Changes to DataContext, to Simulated and to the code file
 * lead to Reset, which closes the previous editor and player before building new ones. In editing
 * mode nothing is hosted and OnRender paints a placeholder.
 */
using Draverio.Common;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects.Extends;
using Draverio.View.UDVs.Visuals;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// Wpf实现的UserData类型路线仿真器类
    /// </summary>
    public class UDVWpfRouteSimulator : ContentControl, IDisposable
    {
        /// <summary>
        /// Brushes, pen and font used only by OnRender for the editing placeholder. They are
        /// static, so changing one affects every instance.
        /// </summary>
        public static Brush EditingBackground = Brushes.Black;
        public static Brush EditingForeground = Brushes.White;
        public static Brush EditingFillRound = new SolidColorBrush(Color.FromArgb(0xFF, 0xC0, 0xC0, 0xC0));
        public static Brush EditingFillPlay = new SolidColorBrush(Color.FromArgb(0xFF, 0x40, 0x40, 0x40));
        public static Pen EditingBorderPen = new Pen(Brushes.White, 1);
        public static Typeface EditingTypeface = new Typeface(new FontFamily(), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        public static int EditingFontSize = 18;

        private UDVWpfRoot root;
        /// <summary>
        /// Created on first need and then reused; Dispose removes its two event handlers.
        /// </summary>
        private UDVRouteSimulateSelector selector;
        private Grid grid;
        /// <summary>
        /// The player and editor are owned here: Reset closes both through App.MC before it creates
        /// replacements.
        /// </summary>
        private IGExecutionMediaPlayer replayer;
        private IGCodeTextEditor editor;
        /// <summary>
        /// Set only for a theme simulation; the panel shows the media taken from the player.
        /// </summary>
        private UDVThemeMedia thememedia;
        private UDVThemePanel themepanel;

        /// <summary>创建路线仿真器UserData显示模式对象</summary>
        public UDVWpfRouteSimulator(UDVWpfRoot _root) : base()
        {
            this.root = _root;
        }

        /// <summary>释放资源</summary>
        public void Dispose()
        {
            // When a simulator was set, clearing DataContext runs OnPropertyChanged, which unhooks
            // the simulator's events and calls Reset, closing the editor and player.
            this.Content = null;
            this.DataContext = null;
            if (selector != null)
            {
                selector.GFileSelected -= (OnGFileSelected);
                selector.ThemeStarted -= (OnThemeStarted);
                selector = null;
            }
            this.root = null;
        }

        /// <summary>重置</summary>
        protected void Reset()
        {
            // Closing first means every Reset rebuilds the editor and player from scratch, even
            // when the same file is shown again.
            if (editor != null) { Common.App.MC.CloseEditor(editor); editor = null; }
            if (replayer != null) { Common.App.MC.ClosePlayer(replayer); replayer = null; }
            if (root == null) return;
            // In editing mode nothing is hosted; invalidating makes OnRender paint the
            // placeholder.
            if (root.IsEditing) { this.Content = null; InvalidateVisual(); return; }
            var simulator = this.DataContext as IUDVRouteSimulator;
            if (simulator != null)
            {
                if (simulator.Simulated == null)
                {
                    if (selector == null)
                    {
                        selector = new UDVRouteSimulateSelector();
                        selector.GFileSelected += (OnGFileSelected);
                        selector.ThemeStarted += (OnThemeStarted);
                    }
                    this.Content = selector;
                }
                else if (simulator.Simulated is IUDVRouteSimulateGCode)
                {
                    var simulated = (IUDVRouteSimulateGCode)simulator.Simulated;
                    // The editor is opened even when the G-code will not be shown, so it can still
                    // be passed to SimulateRoute.
                    editor = Common.App.MC.GCodeEdit(simulated.CodeFile);
                    replayer = Common.App.MC.SimulateRoute(simulator, simulated.CodeFile, editor);
                    // There are three layouts: the player with the editor when G-code may be
                    // shown, the player alone otherwise, and the editor alone and writable when no
                    // player could be created.
                    if (replayer != null)
                    {
                        if (simulator.CanShowGCode)
                        {
                            CreateGridIfNull(simulated);
                            if (editor != null)
                            {
                                // The shown code is writable only when the simulator allows
                                // debugging.
                                editor.IsReadOnly = !simulator.CanDebugGCode;
                                editor.MediaPlayer = replayer;
                            }
                            this.Content = grid;
                        }
                        else
                        {
                            DisposeGrid();
                            if (editor != null)
                            {
                                editor.IsReadOnly = true;
                                editor.MediaPlayer = null;
                            }
                            this.Content = replayer;
                        }
                    }
                    else
                    {
                        // The grid is emptied before the editor becomes Content on its own,
                        // because it may still be a child of that grid.
                        DisposeGrid();
                        if (editor != null)
                        {
                            editor.IsReadOnly = false;
                            editor.MediaPlayer = null;
                        }
                        this.Content = editor;
                    }
                }
                else if (simulator.Simulated is IUDVRouteTheme)
                {
                    var simulated = (IUDVRouteTheme)simulator.Simulated;
                    // A theme only takes over the content when a player is returned; otherwise only
                    // a previously shown selector stays.
                    replayer = Common.App.MC.RouteTheme(simulator, simulated.E);
                    if (replayer != null)
                    {
                        thememedia = replayer.GetMedia() as UDVThemeMedia;
                        themepanel = new UDVThemePanel();
                        themepanel.Media = thememedia;
                        CreateGridIfNull(simulated);
                        this.Content = grid;
                    }
                    else if (this.Content != selector)
                    {
                        DisposeGrid();
                        this.Content = null;
                    }
                }
                // The watcher gets the player made by this Reset, or null when none was created.
                if (simulator.GCodeWatcher != null)
                {
                    simulator.GCodeWatcher.Player = replayer;
                }
            }
        }

        /// <summary>为网格对象创建，如果是编辑模式则需要创建，但不是编辑模式则不需要创建</summary>
        protected void CreateGridIfNull(IUDVRouteSimulated simulated)
        {
            // Layout: two equal star columns separated by a 12-pixel column holding a transparent
            // GridSplitter, which the user can drag to move the split.
            if (grid == null)
            {
                grid = new Grid();
                grid.VerticalAlignment = VerticalAlignment.Stretch;
                grid.HorizontalAlignment = HorizontalAlignment.Stretch;
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12, GridUnitType.Pixel) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                GridSplitter spl = new GridSplitter();
                spl.VerticalAlignment = VerticalAlignment.Stretch;
                spl.HorizontalAlignment = HorizontalAlignment.Stretch;
                spl.Background = Brushes.Transparent;
                Grid.SetColumn(spl, 1);
                grid.Children.Add(spl);
            }
            else
            {
                while (grid.Children.Count > 1) grid.Children.RemoveAt(grid.Children.Count - 1); // 移除后面2个孩子，保留第1个splitter孩子
            }
            if (replayer is UIElement)
            {
                var element = (UIElement)replayer;
                // The player has no column set, so it sits in column 0, left of the splitter; the
                // editor or theme panel goes into column 2.
                grid.Children.Add(element);
            }
            if (simulated is IUDVRouteSimulateGCode)
            {
                if (editor is UIElement)
                {
                    var element = (UIElement)editor;
                    Grid.SetColumn(element, 2);
                    grid.Children.Add(element);
                }
            }
            else if (simulated is IUDVRouteTheme)
            {
                if (themepanel != null)
                {
                    Grid.SetColumn(themepanel, 2);
                    grid.Children.Add(themepanel);
                }
            }
        }

        /// <summary>释放网格对象，如果是编辑模式则需要释放，但不是编辑模式则不需要释放</summary>
        protected void DisposeGrid()
        {
            if (grid == null) return;
            // Clearing the children frees the player and editor so they can be placed in another
            // parent, such as this control's Content.
            grid.Children.Clear();
            grid = null;
        }

        /// <summary>当属性被改变</summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == FrameworkElement.DataContextProperty)
            {
                // Handlers move from the old simulator to the new one, including those on its
                // Simulated object, and the old watcher loses its player.
                if (e.OldValue is IUDVRouteSimulator)
                {
                    var oldvalue = (IUDVRouteSimulator)e.OldValue;
                    oldvalue.PropertyChanging -= (OnCorePropertyChanging);
                    oldvalue.PropertyChanged -= (OnCorePropertyChanged);
                    if (oldvalue.Simulated != null)
                    {
                        oldvalue.Simulated.PropertyChanged -= (OnSimulatedPropertyChanged);
                    }
                    if (oldvalue.GCodeWatcher != null)
                    {
                        oldvalue.GCodeWatcher.Player = null;
                    }
                }
                if (e.NewValue is IUDVRouteSimulator)
                {
                    var newvalue = (IUDVRouteSimulator)e.NewValue;
                    newvalue.PropertyChanging += (OnCorePropertyChanging);
                    newvalue.PropertyChanged += (OnCorePropertyChanged);
                    if (newvalue.Simulated != null)
                    {
                        newvalue.Simulated.PropertyChanged += (OnSimulatedPropertyChanged);
                    }
                    if (newvalue.GCodeWatcher != null)
                    {
                        newvalue.GCodeWatcher.Player = this.replayer;
                    }
                }
                var v = this.DataContext as IUDVRouteSimulator;
                // A simulator with nothing simulated but with a target set starts on that target
                // instead of on the selector.
                if (v != null && v.Simulated == null && v.SimulatedTargeted != null) v.Simulated = v.SimulatedTargeted;
                Reset();
            }
        }

        /// <summary>当渲染时</summary>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            if (root == null) return;
            if (!root.IsEditing) return;
            double wid = this.ActualWidth;
            double hei = this.ActualHeight;
            // Sizes of 4 or less are skipped, since the border is inset by 2 pixels on each side.
            if (wid <= 4) return;
            if (hei <= 4) return;
            double playWid = 60, playHei = 60;
            // The circle and triangle are centred. In a 200x100 control the 60-pixel circle spans
            // 70..130 by 20..80, and the 32-pixel triangle has corners (84,34) and (84,66) and its
            // tip at (116,50).
            double playX = (wid - playWid) / 2.0, playY = (hei - playHei) / 2.0;
            double wid2 = 32, hei2 = 32;
            double x = (wid - wid2) / 2.0, y = (hei - hei2) / 2.0;
            FormattedText textContent = new FormattedText("轨迹仿真器", Thread.CurrentThread.CurrentUICulture, System.Windows.FlowDirection.LeftToRight, EditingTypeface, EditingFontSize, EditingForeground);
            textContent.MaxTextWidth = wid;
            textContent.TextAlignment = TextAlignment.Center;
            ctx.DrawRectangle(EditingBackground, null, new Rect(0, 0, wid, hei));
            ctx.DrawRoundedRectangle(null, EditingBorderPen, new Rect(2, 2, wid - 4, hei - 4), 2, 2);
            ctx.DrawEllipse(EditingFillRound, null, new Point(playX + playWid / 2.0, playY + playHei / 2.0), playWid / 2.0, playHei / 2.0);
            ctx.DrawGeometry(EditingFillPlay, null, new PathGeometry(new PathFigure[] { new PathFigure(new Point(x, y), new PathSegment[] { new LineSegment(new Point(x + wid2, y + hei2 / 2), false), new LineSegment(new Point(x, y + hei2), false) }, true) }));
            // The caption spans the full width, centred, 4 pixels below the circle, which is y=84
            // in the 200x100 example.
            ctx.DrawText(textContent, new Point(0, playY + playHei + 4));
        }

        /// <summary>当渲染尺寸改变</summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // The placeholder is drawn from the current size, so it is repainted on resize;
            // outside editing mode nothing is drawn.
            if (root?.IsEditing ?? false) InvalidateVisual();
        }

        /// <summary>当选择GFile时触发</summary>
        private void OnGFileSelected(object sender, SelectedGFileEventArgs e)
        {
            var simulator = this.DataContext as IUDVRouteSimulator;
            if (simulator == null) return;
            // Replacing Simulated is how the selector hands over. OnCorePropertyChanged rebuilds
            // the view when the simulator reports the change.
            simulator.Simulated = new UDVRouteSimulateGCode(e.GFile);
        }

        /// <summary>当主题启动时触发</summary>
        private void OnThemeStarted(object sender, RoutedEventArgs e)
        {
            var simulator = this.DataContext as IUDVRouteSimulator;
            if (simulator == null) return;
            simulator.Simulated = new UDVRouteTheme(selector.Theme);
        }

        /// <summary>当控制源的某个属性即将变化时执行</summary>
        private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Runs before Simulated is replaced, so the handler can be removed from the object
            // being dropped. OnCorePropertyChanged then attaches it to the new object.
            if (!(sender is IUDVRouteSimulator)) return;
            var core = (IUDVRouteSimulator)sender;
            switch (e.PropertyName)
            {
                case nameof(IUDVRouteSimulator.Simulated):
                    if (core.Simulated != null)
                    {
                        core.Simulated.PropertyChanged -= OnSimulatedPropertyChanged;
                    }
                    break;
                case nameof(IUDVRouteSimulator.GCodeWatcher):
                    if (core.GCodeWatcher != null)
                    {
                        // The outgoing watcher is detached before the new one arrives;
                        // OnCorePropertyChanged hands the current player to the new watcher.
                        core.GCodeWatcher.Player = null;
                    }
                    break;
            }
        }

        /// <summary>当控制源的某个属性发生变化时执行</summary>
        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is IUDVRouteSimulator)) return;
            var core = (IUDVRouteSimulator)sender;
            switch (e.PropertyName)
            {
                case nameof(IUDVRouteSimulator.Simulated):
                    if (core.Simulated != null)
                    {
                        core.Simulated.PropertyChanged += OnSimulatedPropertyChanged;
                    }
                    // Reset comes after subscribing, so the content matches the new Simulated.
                    Reset();
                    break;
                case nameof(IUDVRouteSimulator.GCodeWatcher):
                    if (core.GCodeWatcher != null)
                    {
                        core.GCodeWatcher.Player = this.replayer;
                    }
                    break;
            }
        }

        /// <summary>当控制源的某个属性发生变化时执行</summary>
        private void OnSimulatedPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of code file matters; Reset reopens the editor and player for the new
            // file.
            if (e.PropertyName == nameof(IUDVRouteSimulateGCode.CodeFile))
            {
                Reset();
            }
        }
    }
}
