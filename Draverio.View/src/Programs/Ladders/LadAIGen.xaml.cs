/*
 * Shows an overlay over a ladder view while AI generation runs, and keeps the view and a typed-out
 * comment in step with the mask's active rectangle. Start makes the overlay visible and sets the
 * mode. Once the control is visible, a 100 ms timer scrolls the ladder view to the active
 * rectangle and reveals that rectangle's comment a few characters at a time. Stop clears the
 * acceptance flags on every net the mask touched, hides the overlay and ends a running error-fix
 * progress. UpdateByMode ties the aborting flag and the mode to the status text and to the mask's
 * flow speed and band width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Draverio.Common;
using Draverio.Common.Maths;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.UI;
using Draverio.View.Programs.Ladders.Drawings;
using Draverio.View.Programs.STLs;
using Draverio.View.Programs.FBDs;
using Draverio.LLM.Gens;

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// LadAIGen.xaml 的交互逻辑
    /// </summary>
    public partial class LadAIGen : UserControl
    {
        public LadAIGen()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Changing this value reruns UpdateByMode, so the status text and flow speed switch to or
        /// from their aborting forms.
        /// </summary>
        public static readonly DependencyProperty IsAbortingProperty =
               DependencyProperty.Register(nameof(IsAborting), typeof(bool), typeof(LadAIGen),
               new PropertyMetadata(false, OnPropertyChanged_IsAborting));
        public bool IsAborting
        {
            get { return (bool)GetValue(IsAbortingProperty); }
            set { SetValue(IsAbortingProperty, value); }
        }
        private static void OnPropertyChanged_IsAborting(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadAIGen LadAIGen)
                LadAIGen.OnIsAbortingChanged(e);
        }
        protected virtual void OnIsAbortingChanged(DependencyPropertyChangedEventArgs e)
        {
            this.UpdateByMode();
        }

        private LadView ladview = null;
        private DispatcherTimer timer = null;
        /// <summary>
        /// Chosen by Start and read by UpdateByMode. It stays fixed while the overlay is visible,
        /// because Start returns early then.
        /// </summary>
        private Enum_LadViewAIGeneration mode = Enum_LadViewAIGeneration.New;
        public Enum_LadViewAIGeneration Mode => this.mode;
        /// <summary>
        /// Every Start resets this to false, so AutoStop must be called after Start for the timer
        /// to hide the overlay once the mask has no active child.
        /// </summary>
        private bool canautostop = false;
        public bool CanAutoStop => this.canautostop;
        private int comment_minvelocity = 10;
        /// <summary>
        /// 字/秒
        /// </summary>
        public int Comment_MinVelocity
        { 
            get => this.comment_minvelocity;
            set => this.comment_minvelocity = value;
        }
        private double comment_fullrate = 0.5;
        /// <summary>
        /// 0~1
        /// </summary>
        public double Comment_FullRate
        {
            get => this.comment_fullrate;
            set => this.comment_fullrate = value;
        }
        /// <summary>
        /// Aborting takes priority over the mode for the status text and flow speed. The band width
        /// depends only on the mode, so an aborted Modify run keeps the Modify band.
        /// </summary>
        protected void UpdateByMode()
        {
            if (this.IsAborting)
            {
                TL_AI_Status.Text = Common.Properties.Resources.AI_GenerationStoping;
                UI_DrawingMask.FlowVelocity = LadDrawingMask.FlowVelocity_Aborting;
            }
            else if (this.Mode == Enum_LadViewAIGeneration.Modify)
            {
                TL_AI_Status.Text = Common.Properties.Resources.AI_Modifing;
                UI_DrawingMask.FlowVelocity = LadDrawingMask.FlowVelocity_Modify;
            }
            else
            {
                TL_AI_Status.Text = Common.Properties.Resources.AI_Generating;
                UI_DrawingMask.FlowVelocity = LadDrawingMask.FlowVelocity_Normal;
            }
            if(this.Mode == Enum_LadViewAIGeneration.Modify)
            {
                UI_DrawingMask.FlowBandwidth = LadDrawingMask.FlowBandwidth_Modify;
            }
            else
            {
                UI_DrawingMask.FlowBandwidth = LadDrawingMask.FlowBandwidth_Normal;
            }
        }
        /// <summary>
        /// 允许典型AI生成方法
        /// </summary>
        public void Start()
        {
            this.Start(Enum_LadViewAIGeneration.New);
        }
        /// <summary>
        /// 允许AI生成
        /// </summary>
        /// <param name="_mode"></param>
        public void Start(Enum_LadViewAIGeneration _mode)
        {
            // While a run is already showing, a second Start does not reset the mask, the mode or
            // the auto-stop flag.
            if (this.Visibility == Visibility.Visible)
                return;
            this.UI_DrawingMask.Clear();
            // This is cleared before the new mode is stored, so a change callback here still sees
            // the old mode; the call at the end brings the display up to the new mode.
            IsAborting = false;
            this.Visibility = Visibility.Visible;
            this.mode = _mode;
            this.canautostop = false;
            this.UpdateByMode();
        }
        /// <summary>
        /// 指示该AI支持自动停止
        /// </summary>
        public void AutoStop()
        {
            this.canautostop = true;
        }
        /// <summary>
        /// 停止AI生成
        /// </summary>
        public void Stop()
        {
            if(this.Visibility != Visibility.Visible)
                return;
            // A net can own several mask rectangles, and the set makes sure each net's flags are
            // reset only once.
            var nets = new HashSet<ILadNet>();
            foreach (LadDrawingMaskRect child in this.UI_DrawingMask)
            {
                if (child.Net != null)
                {
                    if (!nets.Contains(child.Net))
                    {
                        nets.Add(child.Net);
                        // Ladder nets clear both their own flag and their structure flag, while
                        // STL and FBD nets clear the flag of their inner net.
                        switch (child.Net.ProgType)
                        {
                            case Enum_ProgramType.Lad:
                                child.Net.IsAccepted = false;
                                child.Net.IsStructureAccepted = false;
                                break;
                            case Enum_ProgramType.Stl:
                                child.Net.StlNet.IsAccepted = false;
                                break;
                            case Enum_ProgramType.Fbd:
                                child.Net.FbdNet.IsAccepted = false;
                                break;
                        }
                    }
                }
            }
            this.Visibility = Visibility.Collapsed;
            UI_DrawingMask.Clear();
            // Only an error-fix progress is ended; other kinds of progress on the project keep
            // running.
            var prj = Common.App.MC.Pro;
            if(prj != null)
                if (prj.Progress is Mains.ErrorLists.LLM_ErrorFixProgress progress)
                {
                    progress.End();
                }
        }
        public void DisplayAIGenerated(ILadNet net, Int32Rect wnd, string comment, ILogicDoubleFlower logicflower)
        {
            this.UI_DrawingMask.DisplayAIGenerated(net, wnd, comment, logicflower);
        }
        public void Locate()
        {
            if(this.Visibility != Visibility.Visible)
                return;
            this.UI_DrawingMask.Locate();
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty)
            {
                if (this.IsVisible)
                {
                    // The owning LadView is looked up again each time the control becomes visible,
                    // and Timer_Tick does nothing while it is null.
                    this.ladview = this.FindAncestor<LadView>();
                    this.BD_CoverScroller.BorderBrush = LadViewItem.Brush_Background;
                    // There is at most one timer: it ticks every 100 ms while the control is
                    // visible, and it is stopped, unhooked and dropped when the control is hidden.
                    if(this.timer == null)
                    {
                        this.timer = new DispatcherTimer(DispatcherPriority.Normal);
                        this.timer.Interval = TimeSpan.FromMilliseconds(100);
                        this.timer.Tick += this.Timer_Tick;
                        this.timer.Start();
                    }
                }
                else if(this.timer != null)
                {
                    this.timer.Stop();
                    this.timer.Tick -= this.Timer_Tick;
                    this.timer = null;
                }
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if(this.ladview == null) return;
            var lad = this.ladview.Lad; if(lad == null) return;
            var scanner = this.ladview.LadScanner; if(scanner == null) return;
            // When no active rectangle is left, generation is treated as finished, but the overlay
            // closes itself only if AutoStop was called.
            var rect = this.UI_DrawingMask.GetActivingChild() as LadDrawingMaskRect; 
            if (rect == null)
            {
                if(this.CanAutoStop)
                    this.Stop();
                return;
            }
            int y = 0;
            // The scan item type matches the program type, so the scanner can map the rectangle's
            // position in its net to a row; for any other type y stays 0.
            switch (lad.ProgType)
            {
                case Enum_ProgramType.Lad:
                    var scanitem = new LadScanItem(Enum_ILadScanItem.Unit, rect.Net, rect.RectInNet.X, rect.RectInNet.Y, 0);
                    y = scanner.GetY(scanitem);
                    break;
                case Enum_ProgramType.Stl:
                    var ladscanitem = new StlScanItem(Common.Programs.STLs.Enum_IStlScanItem.Unit, rect.Net.StlNet, rect.RectInNet.X, rect.RectInNet.Y);
                    y = scanner.GetY(ladscanitem);
                    break;
                case Enum_ProgramType.Fbd:
                    var fbdscanitem = new FbdScanItem(Common.Programs.FBDs.Enum_IFbdScanItem.Unit, rect.Net.FbdNet, rect.RectInNet.X, rect.RectInNet.Y);
                    y = scanner.GetY(fbdscanitem);
                    break;
            }
            // The view scrolls only when the row lies above the current top or within the last two
            // rows of the range spanned by VH, and it then puts that row at the top.
            if (y < this.ladview.UI_In.Y || y >= this.ladview.UI_In.Y + this.ladview.UI_In.VH - 2)
            {
                this.ladview.UI_In.Y = y;
            }
            var cmt = this.UI_DrawingMask.GetActivingCommentedRange();
            if(cmt != null)
            {
                int commentlen = cmt.Comment.Length;
                int velocity_min = this.comment_minvelocity;
                double fullrate = this.comment_fullrate;
                // The speed is chosen so the whole comment is shown once (1 - fullrate) of
                // TimeMaxMS has passed, but it is never below the minimum characters per second.
                // Example: 60 characters, TimeMaxMS 4000 and fullrate 0.5 give 2 s and 30 chars/s,
                // so 30 characters show at TimeMS 1000 and all 60 from 2000. A 5-character comment
                // uses the 10 chars/s minimum instead and is complete at 500 ms.
                double time_s = cmt.TimeMaxMS * (1 - fullrate) / 1000;
                int commentpos = (int)Math.Floor((double)Math.Max(velocity_min, (int)Math.Ceiling(commentlen / time_s)) * cmt.TimeMS / 1000);
                // This caps the count once the elapsed time runs past the full-reveal point.
                commentpos = Math.Min(commentpos, commentlen);
                this.TL_Comment.Text = cmt.Comment.SafeSub(0, commentpos);
                // Compares the free space below the rectangle with the space above it (its top,
                // rect.Rect.Y) and puts the comment box on the larger side. When the two are
                // equal, the box goes below.
                var maxwidth = rect.Rect.Y;
                if (this.ActualHeight - rect.Rect.Bottom >= maxwidth)
                {   this.BD_Comment.VerticalAlignment = VerticalAlignment.Top;
                    this.BD_Comment.Margin = new Thickness(4, rect.Rect.Bottom, 4, 0);
                }
                else
                {   this.BD_Comment.VerticalAlignment = VerticalAlignment.Bottom;
                    // The bottom margin equals the distance from the rectangle's top to the
                    // control's bottom, so the box ends at the rectangle's top edge.
                    this.BD_Comment.Margin = new Thickness(4, 0, 4, this.ActualHeight - rect.Rect.Y);
                }
                this.BD_Comment.Visibility = Visibility.Visible;
            }
            else
            {
                this.BD_Comment.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Asks for confirmation first. After a Yes, the chat's question is aborted and IsAborting
        /// switches the overlay to its stopping state, but the overlay stays visible until Stop is
        /// called.
        /// </summary>
        private void BN_AI_Stop_Click(object sender, RoutedEventArgs e)
        {
            if (Common.App.MW.ShowYesNo(Common.Properties.Resources.AI_StopedGenerationNeverRestart)
                != Common.MessageBoxs.Enum_MessageBoxResult.Yes)
                return;
            Common.App.MC.GetAIChats()?.AbortQA();
            IsAborting = true;
            Common.App.MW.MainTab.ChatsBox.MDVReaderSpeedMax();
        }
    }
}
