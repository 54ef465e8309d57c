/*
 * Hosts the G-code editor for one selected program out of a list, switching between a text view
 * and a grid view of the same program. Setting Core pushes the program into both views and marks
 * the matching button in the program strip. That strip is rebuilt from CoreList whenever the
 * collection raises a change. Grid edits are written back to the program file before any step that
 * reads the program, so previewing and downloading see the grid's content. Previewing runs the
 * program through an executor and redraws its moves as CAD lines and arcs. Downloading converts
 * each listed program to binary records and writes them to the device's DM area.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Threading;

using Draverio.Common;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Threads;
using Draverio.Common.Comm;
using Draverio.Common.Programs.Values;
using Draverio.Core.CAD;
using Draverio.Core.CAD.Shapes;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD;
using Draverio.Common.Collection;
using Draverio.GCode;
using Draverio.GCode.Executes;
using Draverio.Common.Maths;
using Draverio.Common.MotionControls.GCode;

using OpenCNC.Controls;


namespace OpenCNC
{
    /// <summary>
    /// GCodeEditor.xaml 的交互逻辑
    /// </summary>
    public partial class GCodeEditor : UserControl
    {
        /// <summary>
        /// 构建
        /// </summary>
        public GCodeEditor()
        {
            InitializeComponent();

            // Replaces the shared zero-length default with a collection owned by this editor.
            // Assigning it runs OnCoreListChanged, which subscribes to its changes, so later adds
            // and removes rebuild the button strip.
            CoreList = new System.Collections.ObjectModel.ObservableCollection<GProgramContext>();
        }


        #region 属性

        /// <summary>
        /// IGProgram
        /// </summary>
        public IGProgram Core
        {
            get { return (IGProgram)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// IGProgram
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IGProgram), typeof(GCodeEditor), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// IGProgram
        /// </summary>
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GCodeEditor) ((GCodeEditor)d).OnCoreChanged(e);
        }
        /// <summary>
        /// IGProgram
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // The text view is always repointed, even to null, while the grid reloads only for a
            // non-null program.
            UI_Text.Core = Core;

            if (Core != null) UI_Grid.Load(Core);

            foreach (GProgButton item in SP_GProgBtns.Children)
            {
                // A button is marked as editing exactly when its context's Program is the program
                // now in Core.
                item.IsEditing = Core == (item.Content as GProgramContext)?.Program;
            } 
        }


        /// <summary>
        /// 程序列表
        /// </summary>
        public IList<GProgramContext> CoreList
        {
            get { return (IList<GProgramContext>)GetValue(CoreListProperty); }
            protected set { SetValue(CoreListProperty, value); }
        }
        /// <summary>
        /// 程序列表
        /// </summary>
        public static readonly DependencyProperty CoreListProperty = DependencyProperty.Register("CoreList", typeof(IList<GProgramContext>), typeof(GCodeEditor), new PropertyMetadata(new GProgramContext[0], OnPropertyChanged_CoreList));
        /// <summary>
        /// 程序列表
        /// </summary>
        static void OnPropertyChanged_CoreList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GCodeEditor) ((GCodeEditor)d).OnCoreListChanged(e);
        }
        /// <summary>
        /// 程序列表
        /// </summary>
        protected virtual void OnCoreListChanged(DependencyPropertyChangedEventArgs e)
        {
            // Moves the change handler from the old collection to the new one so only the current
            // list drives the strip. Replacing the list does not itself rebuild the buttons; that
            // happens on the next change inside the new collection.
            if (e.OldValue is System.Collections.Specialized.INotifyCollectionChanged)
            {
                var coll = (System.Collections.Specialized.INotifyCollectionChanged)e.OldValue;
                coll.CollectionChanged -= OnCoreListCollectionChanged;
            }
            if (e.NewValue is System.Collections.Specialized.INotifyCollectionChanged)
            {
                var coll = (System.Collections.Specialized.INotifyCollectionChanged)e.NewValue;
                coll.CollectionChanged += OnCoreListCollectionChanged;
            }
        }
        #endregion


        /// <summary>
        /// 应用网格修改
        /// </summary>
        public bool TryApplyGridChanged()
        {
            // There is nothing to save without a program or while the grid is hidden, so those
            // cases report success; every path here returns true.
            if (Core == null) return true;
            if (UI_Grid.Visibility != Visibility.Visible) return true;
            string text = UI_Grid.ToGCode();

            // The text view is detached while the file is overwritten with the grid's G-code, then
            // given the same program again.
            UI_Text.Core = null;
            File.WriteAllText(Core.Filename, text);
            UI_Text.Core = Core;
            return true;
        }
        /// <summary>
        /// 更新
        /// </summary>
        public bool TryUpdateGraph()
        {
            // Returns false only when there is no program. Execution errors are caught and shown,
            // and the method still returns true.
            if (Core == null) return false;
            // Saving grid edits first makes the executor run what the grid shows.
            TryApplyGridChanged();
            using (var ex = new GExecutor())
            {
                IGExecutionMedia em = null;
                var cad = App.MC.CAD;
                try
                {
                    ex.Externs.Add(new CAD2GCode());
                    em = ex.Execute(Core, true);
                    UI_Route.Play(em);
                    UI_Route.IsPlaying = true;

                    // The CAD view is emptied, including its redo history, before the motions are
                    // redrawn. Motions that are neither lines nor arcs are not drawn.
                    cad.StackRedoClear();
                    cad.ClearObjects();
                    foreach (var item in em.Motions)
                    {
                        if (item is IGLineMotion)
                        {
                            var lm = (IGLineMotion)item;
                            var obj = new CADLine();
                            obj.StartPoint = new PointF((Single)lm.P0.X, (Single)lm.P0.Y);
                            obj.EndPoint = new PointF((Single)lm.P1.X, (Single)lm.P1.Y);
                            // Rapid moves are drawn as virtual lines.
                            obj.IsVirtual = lm.IsRapidMove;
                            cad.AddObject(obj);
                        }
                        else if (item is IGArcMotion)
                        {
                            var am = (IGArcMotion)item;
                            var obj = new CADArc();
                            obj.KeptSquare = true;
                            obj.Center = new PointF((Single)am.Center.X, (Single)am.Center.Y);
                            // The radius is the distance from the center to the start point;
                            // center (0,0) and start (3,4) give 5.
                            obj.LargeRadius = (Single)Math.Sqrt(Math.Pow(am.Center.X - am.P0.X, 2) + Math.Pow(am.Center.Y - am.P0.Y, 2));
                            // Atan2 yields degrees from -180 to 180, so the end angle is unwrapped
                            // below to make the sweep follow the arc's direction.
                            obj.StartAngle = (Single)(Math.Atan2(am.P0.Y - am.Center.Y, am.P0.X - am.Center.X) * 180 / Math.PI);
                            obj.EndAngle = (Single)(Math.Atan2(am.P1.Y - am.Center.Y, am.P1.X - am.Center.X) * 180 / Math.PI);
                            // A start point equal to the end point is drawn as a full closed
                            // circle.
                            if (am.P0.X == am.P1.X
                                && am.P0.Y == am.P1.Y)
                            {
                                obj.Closed = true;
                            }
                            else if (am.Normal.Z < 0)
                            {
                                // With a negative normal Z the end is lowered until it is at or
                                // below the start: start -170 and end 170 become end -190, a 20
                                // degree sweep. Otherwise the end is raised: start 170 and end
                                // -170 become end 190.
                                while (obj.EndAngle > obj.StartAngle)
                                {
                                    obj.EndAngle -= 360;
                                }
                            }
                            else
                            {
                                while (obj.EndAngle < obj.StartAngle)
                                {
                                    obj.EndAngle += 360;
                                }
                            }
                            cad.AddObject(obj);
                        }
                    }
                }
                catch (Exception ex2)
                {
                    // An error here leaves in place whatever CAD objects were added before it.
                    App.MW.ShowUnder(ex2.Message);
                }
            }
            return true;
        }




        #region Event

        private void BN_TextMode_Click(object sender, RoutedEventArgs e)
        {
            // Grid edits are saved to the file before switching, so the text view shows them.
            if (TryApplyGridChanged() == false) return;
            UI_Grid.Visibility = Visibility.Collapsed;
            UI_Text.Visibility = Visibility.Visible;
        }

        private void BN_GridMode_Click(object sender, RoutedEventArgs e)
        {
            // The grid is reloaded from the current program each time it is shown.
            UI_Grid.Load(Core);
            UI_Grid.Visibility = Visibility.Visible;
            UI_Text.Visibility = Visibility.Collapsed;
        }

        private void BN_UpdateGraph_Click(object sender, RoutedEventArgs e)
        {
            TryUpdateGraph();
        }

        private void BN_Download_Click(object sender, RoutedEventArgs e)
        {
            // A visible download indicator means an earlier download has not finished, so a second
            // click is ignored.
            if (UI_Downloading.Visibility == Visibility.Visible) return;

            var vs = App.VS;
            var com = App.MC.Com;
            var comrunner = App.MC.ComRunner;
            bool success = false;

            #region 检查修改

            if (TryApplyGridChanged() == false) return;

            #endregion

            try
            {
                #region 连接

                // Picks the communication way whose enum matches the UI choice, applies the UI
                // settings and connects. Either failed check throws, and the finally block then
                // aborts the port.
                com.Way = com.Ways.FirstOrDefault(x => x.E == com.UICore.Way);
                com.UIApply();
                com.Start();
                if (com.IsConnected == false) throw new Exception("Disconnected.");
                if (com.IsConnected2MC == false) throw new Exception("不支持的设备。");

                #endregion

                #region 写入

                foreach (var item in CoreList)
                {
                    // Assigning Core runs OnCoreChanged for this program, which points the text
                    // view at it. The grid is then loaded from the text view's program so the
                    // conversion uses this program's items. After the loop, Core stays on the last
                    // listed program.
                    Core = item.Program;
                    UI_Grid.Load(UI_Text.Core);
                    var p = new GCode2Data();
                    var buffer = p.ToData(UI_Grid.Items);
                    // DM_Count is treated as 16-bit words of two bytes each, and a buffer equal to
                    // that size is already rejected. With DM_Count 100, the buffer must be at most
                    // 199 bytes.
                    if (buffer.Length >= item.DM_Count * 2) throw new Exception(string.Format("Size overflowed({0} bytes)", buffer.Length));
                    // Each program is written from offset 0 of the WORD store named DM plus its
                    // start address; DM_Start 1000 gives DM1000.
                    var vstore = vs.GetStore("DM" + item.DM_Start, vs.GetDataTypes().FirstOrDefault(_dt => _dt.E == Enum_IValDataType.WORD));
                    comrunner.Write(vstore, 0, buffer, 0, buffer.Length);
                }

                // A failure in a later program leaves success false even though earlier programs
                // were already written, so the port is aborted.
                success = true;
                UI_Downloading.Visibility = Visibility.Visible;

                // The indicator stays visible until a background task, polling every half second,
                // sees com.IsActionEmpty turn true. The task hides the indicator through the
                // Dispatcher because it runs off the UI thread.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    while (com.IsActionEmpty == false) Thread.Sleep(500);
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        UI_Downloading.Visibility = Visibility.Collapsed;
                    }));
                });

                #endregion
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
            }
            finally
            {
                // Abort runs on every failure path, including a failed connection or an oversized
                // program.
                if (!success) com.Abort();
            }
        }

        #endregion


        /// <summary>
        /// GProgList改变
        /// </summary>
        void OnCoreListCollectionChanged(Object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any change to the list rebuilds the whole strip. Old buttons are unhooked and
            // emptied, then one button per context is created with its editing flag set.
            foreach (GProgButton item in SP_GProgBtns.Children)
            {
                item.Content = null;
                item.Click -= OnGProgButtonClick;
            }
            SP_GProgBtns.Children.Clear();
            foreach (GProgramContext item in CoreList)
            {
                var btn = new GProgButton();
                btn.Content = item;
                btn.Click += OnGProgButtonClick;
                btn.IsEditing = Core == item.Program;
                SP_GProgBtns.Children.Add(btn);
            }
        }


        /// <summary>
        /// Program按钮点击
        /// </summary>
        void OnGProgButtonClick(Object sender, RoutedEventArgs e)
        {
            // A click only switches Core; OnCoreChanged updates both views and the editing flags.
            if (!(sender is GProgButton)) return;
            var gbtn = (GProgButton)sender;
            if (!(gbtn.Content is GProgramContext)) return;
            var gipg = (GProgramContext)gbtn.Content;
            Core = gipg.Program;
        }


    }
}
