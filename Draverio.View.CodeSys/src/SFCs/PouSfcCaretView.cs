/*
 * Draws a translucent, dotted-outlined rectangle over whatever the SFC caret of the bound Core
 * currently selects. The control looks up its enclosing PouSfcView when loaded and renders only
 * while that lookup has succeeded. It redraws whenever Core reports a change to its SfcCaret
 * property. During rendering the caret resolves either to a run of sequence rows or to one or two
 * judge zones, and their screen rectangles are merged into one bounding box drawn with a brush and
 * pen shared by all instances.
 */
using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.SFCs;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.CodeSys.SFCs
{
    public class PouSfcCaretView : Control
    {
        #region Core

        /// <summary> <see cref="Core"/>のプロパティ情報</summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core",
            typeof(IPou),
            typeof(PouSfcCaretView),
            new PropertyMetadata(
                null, new PropertyChangedCallback(OnPropertyChanged_Core)));
        /// <summary>
        /// 処理体
        /// </summary>
        public IPou Core
        {
            get { return (IPou)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }
        static private void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcCaretView) ((PouSfcCaretView)d).OnCoreChanged(e);
        }
        /// <summary>
        /// Moves the PropertyChanged subscription from the old pou to the new one, so only the
        /// current Core can trigger redraws. Without the unsubscription, a replaced pou would keep
        /// invalidating this control and keep holding a reference to it.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IPou)
            {
                ((IPou)e.OldValue).PropertyChanged -= this.OnCorePropertyChanged;
            }
            if (e.NewValue is IPou)
            {
                ((IPou)e.NewValue).PropertyChanged += this.OnCorePropertyChanged;
            }
        }

        #endregion

        #region Event

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The ancestor is stored only as a sign that the control sits inside a PouSfcView.
            // OnRender draws nothing while it is null.
            this.parent = this.FindAncestor<PouSfcView>();
            this.InvalidateVisual();
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.parent = null;
        }
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            if (this.parent == null) return;
            if (this.Core == null) return;
            if (this.Core.SfcCaret == null) return;
            var exist = false;
            Rect loc = default(Rect);
            var vws = new List<PouSfcViewObject>();
            var judges = new List<PouSfcJudgeZone>();
            if (this.Core.SfcCaret.Sequ != null)
            {
                // Covers rows SequStart through SequStart + SequCount - 1. For example, SequStart
                // 2 and SequCount 3 select rows 2, 3 and 4. Rows that are null or have no
                // PouSfcViewObject view are skipped.
                for (var i = this.Core.SfcCaret.SequStart; i < this.Core.SfcCaret.SequStart + this.Core.SfcCaret.SequCount; i++)
                {
                    var row = this.Core.SfcCaret.Sequ[i];
                    if (row == null) continue;
                    var vw = row.View as PouSfcViewObject;
                    if (vw == null) continue;
                    vws.Add(vw);
                }
            }
            else if (this.Core.SfcCaret.Obj != null && this.Core.SfcCaret.E == Enum_PouSfcCaret.Transition)
            {
                var vw = this.Core.SfcCaret.Obj.View as PouSfcViewObject;
                if (vw != null)
                {
                    // FirstOrDefault yields null when no Out zone refers to the object. Such nulls
                    // are removed before the bounds are merged.
                    judges.Add(vw.JudgeZones.FirstOrDefault(_judge => _judge.E == Enum_PouSfcJudgeZone.Out && _judge.Obj == this.Core.SfcCaret.Obj));
                }
            }
            else if (this.Core.SfcCaret.Obj != null && this.Core.SfcCaret.E == Enum_PouSfcCaret.StepCond)
            {
                var vw = this.Core.SfcCaret.Obj.View as PouSfcViewObject;
                if (vw != null)
                {
                    // A step-condition caret highlights the object's Transition zone instead of
                    // its Out zone.
                    judges.Add(vw.JudgeZones.FirstOrDefault(_judge => _judge.E == Enum_PouSfcJudgeZone.Transition && _judge.Obj == this.Core.SfcCaret.Obj));
                }
            }
            else if (this.Core.SfcCaret.Obj != null)
            {
                var vw = this.Core.SfcCaret.Obj.View as PouSfcViewObject;
                if (vw != null)
                {
                    judges.Add(vw.JudgeZones.FirstOrDefault(_judge => _judge.E == Enum_PouSfcJudgeZone.CondDef && _judge.Obj == this.Core.SfcCaret.Obj));
                }
                // Auxiliary action, time and step-condition objects also have a CondDef zone on
                // their parent's view that refers to them. Both zones are collected, so one
                // rectangle encloses them.
                if (this.Core.SfcCaret.Obj.E == Enum_PouSfcObj.AuxiliaryAction || this.Core.SfcCaret.Obj.E == Enum_PouSfcObj.AuxiliaryTime || this.Core.SfcCaret.Obj.E == Enum_PouSfcObj.AuxiliaryStepCond)
                {
                    vw = this.Core.SfcCaret.Obj.Parent?.View as PouSfcViewObject;                        
                    if (vw != null)
                    {
                        judges.Add(vw.JudgeZones.FirstOrDefault(_judge => _judge.E == Enum_PouSfcJudgeZone.CondDef && _judge.Obj == this.Core.SfcCaret.Obj));
                    }
                }
            }
            // Drops the nulls that FirstOrDefault can add, since GetLocation is called on every
            // remaining entry.
            vws = vws.Where(_view => _view != null).ToList();
            judges = judges.Where(_judge => _judge != null).ToList();
            // The first rectangle seeds loc and each later one widens it in place, because
            // Rect.Union mutates the struct. For example, (0,0,10,10) and (20,5,10,10) merge into
            // (0,0,30,15).
            foreach (var vw in vws)
            {
                if (!exist)
                {
                    exist = true;
                    loc = vw.GetLocation();
                }
                else
                {
                    loc.Union(vw.GetLocation());
                }
            }
            foreach (var judge in judges)
            {
                if (!exist)
                {
                    exist = true;
                    loc = judge.GetLocation();
                }
                else
                {
                    loc.Union(judge.GetLocation());
                }
            }
            // If the caret resolved to nothing visible, exist stays false and nothing is drawn.
            if (exist) ctx.DrawRectangle(SelectionBrush, SelectionPen, loc);
        }

        private void OnCorePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("SfcCaret"))
            {
                this.InvalidateVisual();
            }
        }

        #endregion

        static public readonly Brush SelectionBrush;
        static public readonly Pen SelectionPen;

        /// <summary>
        /// Freezing makes the shared brush and pen unmodifiable, which lets every instance and
        /// thread use them. The 1,1 dash array draws a dotted outline.
        /// </summary>
        static PouSfcCaretView()
        {
            SelectionBrush = new SolidColorBrush(Color.FromArgb(0x60, 0x60, 0x40, 0x40));
            SelectionPen = new Pen(Brushes.DimGray, 1.0);
            SelectionPen.DashStyle = new DashStyle(new double[] { 1, 1 }, 0.0);
            SelectionPen.DashCap = PenLineCap.Flat;
            SelectionBrush.Freeze();
            SelectionPen.Freeze();
        }
        public PouSfcCaretView()
        {
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
            // The overlay ignores mouse input, so clicks reach the elements underneath.
            this.IsHitTestVisible = false;
        }

        private PouSfcView parent;


    }
}
