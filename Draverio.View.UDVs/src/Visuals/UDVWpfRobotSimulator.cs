/*
 * Shows a robot simulation panel whose content depends on the IUDVRobotSimulator in DataContext
 * and on the value of its Simulated property. With nothing simulated it shows a robot selector.
 * With a G-code simulation it shows a replayer, an editor, or both side by side in a split grid.
 * With a jog it shows a jog replayer beside a jog panel. DataContext changes and the simulator's
 * change notifications move the event subscriptions and call Reset, which closes the previous
 * editor and replayer and builds new ones through App.MC. While the root is editing, no live
 * content is built and OnRender draws a fixed placeholder instead.
 */
using Draverio.Common;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Interfaces;
using Draverio.UDVs.Objects.Extends;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// UDV工程标签窗口样式
    /// </summary>
    public class UDVWpfRobotSimulator : ContentControl, IDisposable
    {
        /// <summary>
        /// 默认编辑界面背景
        /// </summary>
        public static Brush EditingBackground = Brushes.Black;

        /// <summary>
        /// 默认编辑界面前景
        /// </summary>
        public static Brush EditingForeground = Brushes.White;

        /// <summary>
        /// 默认编辑界面圆形填充
        /// </summary>
        public static Brush EditingFillRound = new SolidColorBrush(Color.FromArgb(255, 192, 192, 192));

        /// <summary>
        /// 默认编辑界面向右箭头填充
        /// </summary>
        public static Brush EditingFillPlay = new SolidColorBrush(Color.FromArgb(255, 64, 64, 64));

        /// <summary>
        /// 默认编辑界面边框
        /// </summary>
        public static Pen EditingBorderPen = new Pen(Brushes.White, 1.0);

        /// <summary>
        /// 默认编辑界面文字字体
        /// </summary>
        public static Typeface EditingTypeface = new Typeface(new FontFamily(), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

        /// <summary>
        /// 默认编辑界面文字大小
        /// </summary>
        public static int EditingFontSize = 18;

        /// <summary>
        /// UDV根
        /// </summary>
        private UDVWpfRoot root;

        /// <summary>
        /// UDV工程标签窗口内容
        /// </summary>
        private UDVRouteSimulateSelector selector;

        /// <summary>
        /// UDV工程标签窗口网格
        /// </summary>
        private Grid grid;

        /// <summary>
        /// UDV工程标签窗口重放器
        /// </summary>
        private IGExecutionMediaPlayer replayer;

        /// <summary>
        /// UDV工程标签窗口编辑器
        /// </summary>
        private IGCodeTextEditor editor;

        /// <summary>
        /// UDV工程被操纵媒体
        /// </summary>
        private UDVJogMedia jogmedia;

        /// <summary>
        /// UDV工程被操纵面板
        /// </summary>
        private UDVJogPanel jogpanel;

        /// <summary>
        /// 建立UDV工程标签窗口
        /// </summary>
        /// <param name="_root">UDV根</param>
        public UDVWpfRobotSimulator(UDVWpfRoot _root)
        {
            //建立UDV工程标签窗口
            root = _root;
        }

        /// <summary>
        /// 处理资源回收
        /// </summary>
        public void Dispose()
        {
            //重置
            this.Content = null;
            // When DataContext held a simulator, clearing it raises OnPropertyChanged, which
            // unsubscribes from that simulator, clears its watcher's player and runs Reset while
            // root is still set, so the editor and replayer are closed here.
            this.DataContext = null;
            if (selector != null)
            {
                // The selector is created once in Reset and kept, so its handlers are removed here
                // so it no longer calls into this control.
                selector.GFileSelected -= OnGFileSelected;
                selector.JogStarted -= OnJogStarted;
                selector.ThemeStarted -= OnThemeStarted;
                selector = null;
            }
            // With root null, any later Reset only closes the editor and replayer, and OnRender
            // draws nothing beyond the base rendering.
            root = null;
        }

        /// <summary>
        /// 重置
        /// </summary>
        protected void Reset()
        {
            //处理重放器和编辑器
            if (editor != null)
            {
                // Every Reset closes the current editor and replayer through App.MC and recreates
                // them below. jogmedia comes from the replayer, so it is dropped along with it.
                App.MC.CloseEditor(editor);
                editor = null;
            }
            if (replayer != null)
            {
                App.MC.ClosePlayer(replayer);
                replayer = null;
                jogmedia = null;
            }

            //处理根的编辑状态
            if (root == null)
            {
                return;
            }
            // In editing mode no live content is built. InvalidateVisual makes OnRender draw the
            // placeholder.
            if (root.IsEditing)
            {
                InvalidateVisual();
                return;
            }

            //处理父标签窗口的数据
            IUDVRobotSimulator robot = (DataContext as IUDVRobotSimulator);
            if (robot == null)
            {
                return;
            }

            //设置内容
            if (robot.Simulated == null)
            {
                // The selector is built only on the first pass and then reused. Its robot list
                // holds one UDVRobot for each object implementing IPluginRobot, taken from every
                // module that has an ExternalPlugin.
                if (selector == null)
                {
                    var list = new List<UDVRobot>();
                    foreach (var item in App.MC.Plugins.GetModules())
                    {
                        if (item.ExternalPlugin == null)
                        {
                            continue;
                        }
                        foreach (var obj in item.ExternalPlugin.GetObjects())
                        {
                            if (obj is IPluginRobot)
                            {
                                UDVRobot model = new UDVRobot((IPluginRobot)obj);
                                list.Add(model);
                            }
                        }
                    }
                    selector = new UDVRouteSimulateSelector();
                    selector.RobotList = list;
                    selector.HasRobot = true;
                    selector.GFileSelected += OnGFileSelected;
                    selector.JogStarted += OnJogStarted;
                    selector.ThemeStarted += OnThemeStarted;
                }
                Content = selector;
            }
            else if (robot.Simulated is IUDVRobotSimulateGCode)
            {
                var gcode = (IUDVRobotSimulateGCode)robot.Simulated;
                // The editor is opened first because SimulateRobot takes it together with the code
                // file and the robot.
                editor = App.MC.GCodeEdit(gcode.CodeFile);
                replayer = App.MC.SimulateRobot(robot, gcode.CodeFile, editor, gcode.Robot);
                // With no replayer, only the editor is shown, editable and with no player
                // attached. The grid is emptied first because a WPF element can have only one
                // logical parent, and the editor may still be a child of the grid.
                if (replayer == null)
                {
                    DisposeGrid();
                    if (editor != null)
                    {
                        editor.IsReadOnly = false;
                        editor.MediaPlayer = null;
                    }
                    Content = editor;
                }
                else
                {
                    // The grid puts the replayer on the left and the editor on the right.
                    // CanDebugGCode decides whether the code can be edited while it is being
                    // replayed.
                    if (robot.CanShowGCode)
                    {
                        CreateGridIfNull(gcode);

                        if (editor != null)
                        {
                            editor.IsReadOnly = !robot.CanDebugGCode;
                            editor.MediaPlayer = replayer;
                        }
                        Content = grid;
                    }
                    else
                    {
                        // The replayer is shown alone. The grid is emptied for the same one-parent
                        // reason, and the unseen editor is kept read-only and detached from the
                        // player.
                        DisposeGrid();

                        if (editor != null)
                        {
                            editor.IsReadOnly = true;
                            editor.MediaPlayer = null;
                        }
                        Content = replayer;
                    }
                }
            }
            else if (robot.Simulated is IUDVRobotJog)
            {
                var jog = (IUDVRobotJog)robot.Simulated;
                // The jog media is read through an as cast, so a media of any other type leaves
                // the panel's Media null. A new panel is made on each pass. If JogRobot returns
                // null, Content is left as it was.
                replayer = App.MC.JogRobot(jog.Robot);
                if (replayer != null)
                {
                    jogmedia = (replayer.GetMedia() as UDVJogMedia);
                    jogpanel = new UDVJogPanel();
                    jogpanel.Robot = jog.Robot;
                    jogpanel.Media = jogmedia;

                    CreateGridIfNull(jog);
                    Content = grid;
                }
            }

            //处理GCode交互
            if (robot.GCodeWatcher != null)
            {
                // The watcher always gets the replayer from this pass, which is null when none was
                // created, because the previous one was closed at the top.
                robot.GCodeWatcher.Player = replayer;
            }
        }

        /// <summary>
        /// 如果需要，建立网格
        /// </summary>
        protected void CreateGridIfNull(IUDVRobotSimulated simulated)
        {
            //准备网格
            if (grid == null)
            {
                //建立父容器
                grid = new Grid();
                grid.VerticalAlignment = VerticalAlignment.Stretch;
                grid.HorizontalAlignment = HorizontalAlignment.Stretch;
                // Three columns: the replayer in star column 0, a 12 px splitter in column 1, and
                // the editor or jog panel in star column 2. The star columns start equal, so a
                // width of 612 gives 300, 12 and 300.
                grid.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(1.0, GridUnitType.Star)
                });
                grid.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(12.0, GridUnitType.Pixel)
                });
                grid.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(1.0, GridUnitType.Star)
                });

                //建立分隔栏
                GridSplitter splitter = new GridSplitter();
                splitter.VerticalAlignment = VerticalAlignment.Stretch;
                splitter.HorizontalAlignment = HorizontalAlignment.Stretch;
                // A transparent background still takes mouse input across the splitter column
                // while drawing nothing.
                splitter.Background = Brushes.Transparent;
                Grid.SetColumn(splitter, 1);
                grid.Children.Add(splitter);
            }

            //清理网格
            while (grid.Children.Count > 1)
            {
                // The splitter is always child 0. Removing from the end down to one child drops
                // the previous replayer and editor or panel but keeps the splitter.
                grid.Children.RemoveAt(grid.Children.Count - 1);
            }

            //设置网格
            if (replayer is UIElement)
            {
                // No column is set for the replayer, so it falls in column 0 by default.
                var ui = (UIElement)replayer;
                grid.Children.Add(ui);
            }
            if (simulated is IUDVRobotSimulateGCode)
            {
                if (editor is UIElement)
                {
                    var ui = (UIElement)editor;
                    // An editor that is not a UIElement is not added, leaving column 2 empty.
                    Grid.SetColumn(ui, 2);
                    grid.Children.Add(ui);
                }
            }
            else if (simulated is IUDVRobotJog)
            {
                if (jogpanel != null)
                {
                    Grid.SetColumn(jogpanel, 2);
                    grid.Children.Add(jogpanel);
                }
            }
        }

        /// <summary>
        /// 处理网格资源回收
        /// </summary>
        protected void DisposeGrid()
        {
            if (grid == null)
            {
                return;
            }
            // Clearing the children frees the replayer and editor from the grid, so Reset can make
            // either of them this control's Content directly.
            grid.Children.Clear();
            grid = null;
        }

        /// <summary>
        /// 响应属性更改事件
        /// </summary>
        /// <param name="e">事件参数</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only DataContext changes are handled here. Other properties only go through the base
            // handler.
            if (e.Property == DataContextProperty)
            {
                //处理绑定通知实体对象
                if (e.OldValue is IUDVRobotSimulator)
                {
                    // The outgoing simulator and its current Simulated object are detached, so
                    // they can no longer call Reset on this control.
                    var old = (IUDVRobotSimulator)e.OldValue;
                    old.PropertyChanging -= OnCorePropertyChanging;
                    old.PropertyChanged -= OnCorePropertyChanged;
                    if (old.Simulated != null)
                    {
                        (old.Simulated).PropertyChanged -= OnSimulatedPropertyChanged;
                    }
                    if (old.GCodeWatcher != null)
                    {
                        // The outgoing watcher stops pointing at this control's player.
                        old.GCodeWatcher.Player = null;
                    }
                }
                if (e.NewValue is IUDVRobotSimulator)
                {
                    var _new = (IUDVRobotSimulator)e.NewValue;
                    _new.PropertyChanging += OnCorePropertyChanging;
                    _new.PropertyChanged += OnCorePropertyChanged;
                    if (_new.Simulated != null)
                    {
                        (_new.Simulated).PropertyChanged += OnSimulatedPropertyChanged;
                    }
                    if (_new.GCodeWatcher != null)
                    {
                        // The new watcher gets the current replayer for now. Reset below assigns
                        // it again once content is rebuilt.
                        _new.GCodeWatcher.Player = replayer;
                    }
                }

                //处理被定位目标
                IUDVRobotSimulator robot = (DataContext as IUDVRobotSimulator);
                // A targeted object is adopted when nothing is simulated yet. The subscriptions
                // above come first, so any notification this assignment raises reaches
                // OnCorePropertyChanging and OnCorePropertyChanged.
                if (robot != null && robot.Simulated == null && robot.SimulatedTargeted != null)
                {
                    robot.Simulated = robot.SimulatedTargeted;
                }

                //处理图形
                Reset();
            }
        }

        /// <summary>
        /// 响应渲染事件
        /// </summary>
        /// <param name="ctx">绘制上下文</param>
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            // The placeholder is drawn only when there is a root and it is editing.
            if (root == null)
            {
                return;
            }
            if (!root.IsEditing)
            {
                return;
            }
            double width = ActualWidth;
            double height = ActualHeight;
            // The border rectangle is inset by 2 px on every side, making it 4 px smaller in each
            // dimension. Rect rejects negative sizes, so any side of 4 or less draws nothing.
            if (width <= 4.0)
            {
                return;
            }
            if (height <= 4.0)
            {
                return;
            }
            #region round properties
            // The 60 px circle and the 32 px triangle box are both centered. For a 200 by 100
            // control, the circle box starts at (70, 20), giving center (100, 50) and radius 30,
            // and the triangle box starts at (84, 34).
            double round = 60.0;
            double roundwidth = round;
            double roundheight = round;
            double roundleft = (width - roundwidth) / 2.0;
            double roundtop = (height - roundheight) / 2.0;
            #endregion
            #region play properties
            double play = 32.0;
            double playwidth = play;
            double playheight = play;
            double playleft = (width - playwidth) / 2.0;
            double playtop = (height - playheight) / 2.0;
            #endregion
            #region text properties
            // The text uses the current UI culture. MaxTextWidth set to the full width with Center
            // alignment centers it horizontally and wraps longer text. It is drawn 4 px below the
            // circle, at y 84 in the 200 by 100 example.
            FormattedText text = new FormattedText("机器人仿真器", Thread.CurrentThread.CurrentUICulture, FlowDirection.LeftToRight,
                EditingTypeface, EditingFontSize, EditingForeground);
            text.MaxTextWidth = width;
            text.TextAlignment = TextAlignment.Center;
            #endregion

            //绘制背景
            ctx.DrawRectangle(EditingBackground, null, new Rect(
                0.0, 0.0, width, height));
            ctx.DrawRoundedRectangle(null, EditingBorderPen, new Rect(
                2.0, 2.0, width - 4.0, height - 4.0), 2.0, 2.0);
            ctx.DrawEllipse(EditingFillRound, null, new Point(roundleft + roundwidth / 2.0, roundtop + roundheight / 2.0), roundwidth / 2.0, roundheight / 2.0);
            // A closed, filled triangle pointing right: top-left of the play box, middle of its
            // right edge, then bottom-left. In the example these are (84, 34), (116, 50) and (84,
            // 66). The segments are unstroked and no pen is given.
            ctx.DrawGeometry(EditingFillPlay, null, new PathGeometry(new PathFigure[]
            {
                new PathFigure(new Point(playleft, playtop), new PathSegment[]
                {
                    new LineSegment(new Point(playleft + playwidth, playtop + playheight / 2.0), false),
                    new LineSegment(new Point(playleft, playtop + playheight), false),
                }, true)
            }));

            //绘制文字
            ctx.DrawText(text, new Point(0.0, roundtop + roundheight + 4.0));
        }

        /// <summary>
        /// 响应渲染大小更改事件
        /// </summary>
        /// <param name="sizeInfo">事件参数</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // The placeholder geometry depends on ActualWidth and ActualHeight, so it is redrawn
            // on resize only while editing. A null root counts as not editing.
            if (root?.IsEditing??false)
            {
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// 响应所选gcode路径事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void OnGFileSelected(object sender, SelectedGFileEventArgs e)
        {
            // The selector is taken from the sender rather than the field. The event is ignored
            // unless a robot is selected and DataContext is a simulator.
            var selector = (sender as UDVRouteSimulateSelector);
            if (selector == null)
            {
                return;
            }
            if (selector.SelectedRobot == null)
            {
                return;
            }
            var simulator = (DataContext as IUDVRobotSimulator);
            if (simulator == null)
            {
                return;
            }
            // Setting Simulated leads to Reset through OnCorePropertyChanged when the simulator
            // raises the notification.
            simulator.Simulated = new UDVRobotSimulateGCode(selector.SelectedRobot.Robot, e.GFile);
        }

        /// <summary>
        /// 响应开始操纵事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void OnJogStarted(object sender, RoutedEventArgs e)
        {
            var selector = (sender as UDVRouteSimulateSelector);
            if (selector == null)
            {
                return;
            }
            if (selector.SelectedRobot == null)
            {
                return;
            }
            var simulator = (DataContext as IUDVRobotSimulator);
            if (simulator == null)
            {
                return;
            }
            // Same route as a file selection, but with a jog object for the selected robot.
            simulator.Simulated = new UDVRobotJog(selector.SelectedRobot.Robot);
        }

        /// <summary>
        /// 响应开始动画事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void OnThemeStarted(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 响应核心属性更改中事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void OnCorePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (!(sender is IUDVRobotSimulator))
            {
                return;
            }
            var simulator = (IUDVRobotSimulator)sender;
            switch (e.PropertyName)
            {
                // Changing arrives before the value is replaced, so the outgoing Simulated is
                // still readable and is detached here. OnCorePropertyChanged attaches the new one,
                // so only the current object can trigger Reset.
                case nameof(IUDVRobotSimulator.Simulated):
                    if (simulator.Simulated != null)
                    {
                        (simulator.Simulated).PropertyChanged -= OnSimulatedPropertyChanged;
                    }
                    break;
                case nameof(IUDVRobotSimulator.GCodeWatcher):
                    if (simulator.GCodeWatcher != null)
                    {
                        // The outgoing watcher loses the player before it is replaced.
                        simulator.GCodeWatcher.Player = null;
                    }
                    break;
            }
        }

        /// <summary>
        /// 响应核心属性更改事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is IUDVRobotSimulator))
            {
                return;
            }
            var simulator = (IUDVRobotSimulator)sender;
            switch (e.PropertyName)
            {
                case nameof(IUDVRobotSimulator.Simulated):
                    if (simulator.Simulated != null)
                    {
                        (simulator.Simulated).PropertyChanged += OnSimulatedPropertyChanged;
                    }
                    // The new object is attached, then Reset rebuilds the content for it.
                    Reset();
                    break;
                case nameof(IUDVRobotSimulator.GCodeWatcher):
                    if (simulator.GCodeWatcher != null)
                    {
                        // A new watcher just takes the current replayer. The content itself is not
                        // rebuilt.
                        simulator.GCodeWatcher.Player = replayer;
                    }
                    break;
            }
        }

        /// <summary>
        /// 响应被定位目标属性更改事件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void OnSimulatedPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Only a CodeFile change rebuilds the content, reopening the editor and replayer
                // for the new file. Other property changes of the simulated object are ignored.
                case nameof(IUDVRobotSimulateGCode.CodeFile):
                    Reset();
                    break;
            }
        }
    }
}
