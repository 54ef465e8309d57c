/*
 * Draws a dashed, tinted rectangle over a POU graphic view to mark what the caret of the bound
 * Core currently targets. The control subscribes to Core's PropertyChanged and redraws whenever
 * "Caret" changes. On Loaded it finds the ancestor PouGraphicView, which OnRender needs to map
 * local rectangles to the view's coordinates. OnRender picks its target in priority order: the
 * caret's centered branch, then a range of the caret's sequence, then the caret's object, using
 * the zone that fits the caret kind. It unions all matching areas into one rectangle and draws it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.Programs.CodeSys;

namespace Draverio.View.CodeSys
{
    public class PouCaretView : Control
    {
        private PouGraphicView parent;

        /// <summary>
        /// One-unit dashes with one-unit gaps and flat caps give a dotted 1-pixel outline.
        /// </summary>
        public static readonly Pen SelectionPen = new Pen(Brushes.DimGray, 1d)
        {
            DashStyle = new DashStyle(new double[] { 1, 1 }, 0),
            DashCap = PenLineCap.Flat,
        };
        /// <summary>
        /// Resolved from App.RS on each access. If no color is configured, it falls back to a
        /// translucent fill with alpha 96 of 255.
        /// </summary>
        public static Brush SelectionBrush => App.RS[Draverio.Common.UI.Colors.Enum_ColorUsage.LadView_PLCOpen_Selected, Draverio.Common.UI.Colors.Enum_ColorStatus.Selected]?.Brush ?? new SolidColorBrush(Color.FromArgb(96, 96, 64, 64));

        public PouCaretView()
        {
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
            // The overlay sits above the view, and turning off hit testing lets mouse input reach
            // the view underneath.
            this.IsHitTestVisible = false;
        }
        public IPou Core { get => (IPou)this.GetValue(CoreProperty); set => this.SetValue(CoreProperty, value); }
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IPou), typeof(PouCaretView), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is PouCaretView) { ((PouCaretView)d).OnCoreChanged(e); } }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Moves the subscription from the old Core to the new one, so only the current Core
            // triggers redraws.
            if (e.OldValue is IPou vpo_old) { vpo_old.PropertyChanged -= this.OnCorePropertyChanged; }
            if (e.NewValue is IPou vpo_new) { vpo_new.PropertyChanged += this.OnCorePropertyChanged; }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The ancestor can only be found once the control is in the visual tree. Invalidating
            // here redraws now that OnRender can transform.
            this.parent = this.FindAncestor<PouGraphicView>();
            this.InvalidateVisual();
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // With no parent, OnRender returns early and draws nothing while detached.
            this.parent = null;
        }
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            if (this.parent == null) { return; }
            if (this.Core == null) { return; }
            if (this.Core.Caret == null) { return; }
            // If a centered branch exists it wins, and the sequence and Obj are ignored.
            IPouObj vpo_branch = this.Core.Caret.GetCenteredBranch();

            List<PouViewObject> listViews = new List<PouViewObject>();
            Boolean boo_hasRoot = false;
            Rect rec_root = new Rect();
            List<PouJudgeZone> listJudges = new List<PouJudgeZone>();
            if (vpo_branch != null)
            {
                if (vpo_branch.View is PouViewObject pvo)
                {
                    // FirstOrDefault can return null when no Center zone matches. Such nulls are
                    // removed before the union.
                    listJudges.Add(pvo.JudgeZones.FirstOrDefault(_judge => _judge.E == Enum_PouJudgeZone.Center && _judge.Obj == vpo_branch));
                }
            }
            else if (this.Core.Caret.Sequ != null)
            {
                // Covers SequStart to SequStart + SequCount - 1. For example, start 2 and count 3
                // take items 2, 3 and 4.
                for (Int32 i = this.Core.Caret.SequStart; i < this.Core.Caret.SequStart + this.Core.Caret.SequCount; i++)
                {
                    PouViewObject vpo = this.Core.Caret.Sequ[i]?.View as PouViewObject;
                    if (vpo != null) { listViews.Add(vpo); }
                }
            }
            else if (this.Core.Caret.Obj != null)
            {
                switch (this.Core.Caret.E)
                {
                    case Enum_PouCaret.LeftLine:
                        if (this.Core.Caret.Obj.View is PouViewObject pvoSF)
                        {
                            // The line cases set the rectangle directly instead of adding a judge
                            // zone, so no union is needed unless other areas are added later.
                            boo_hasRoot = true;
                            rec_root = pvoSF.GetLeftLineFullArea(this.Core.Caret.Obj);
                        }
                        break;
                    case Enum_PouCaret.RightLine:
                        if (this.Core.Caret.Obj.View is PouViewObject pvoSL)
                        {
                            boo_hasRoot = true;
                            rec_root = pvoSL.GetRightLineFullArea(this.Core.Caret.Obj);
                        }
                        break;
                    case Enum_PouCaret.Condition:
                        if (this.Core.Caret.Obj.View is PouViewObject pvoCon)
                        {
                            listJudges.Add(pvoCon.JudgeZones.FirstOrDefault(_judge =>
                                {
                                    return _judge.E == Enum_PouJudgeZone.Condition && _judge.Obj == this.Core.Caret.Obj;
                                }));
                        }
                        break;
                    case Enum_PouCaret.Node:
                        // A Jump unit is marked by its Node zone, an argument by its Value zone,
                        // and any other object by its Center zone.
                        if (this.Core.Caret.Obj is IPouUnit vpgUnit && vpgUnit.LDBaseLogic.E == Draverio.Common.Programs.CodeSys.LDs.Enum_LDBaseLogic.Jump)
                        {
                            if (this.Core.Caret.Obj.View is PouViewObject pvoNod)
                            {
                                listJudges.Add(pvoNod.JudgeZones.FirstOrDefault(_judge =>
                                    {
                                        return _judge.E == Enum_PouJudgeZone.Node && _judge.Obj == this.Core.Caret.Obj;
                                    }));
                            }
                        }
                        else if (this.Core.Caret.Obj is IPouArg vpgArg)
                        {
                            if (this.Core.Caret.Obj.View is PouViewObject pvoArg)
                            {
                                listJudges.Add(pvoArg.JudgeZones.FirstOrDefault(_judge =>
                                    {
                                        return _judge.E == Enum_PouJudgeZone.Value && _judge.Obj == this.Core.Caret.Obj;
                                    }));
                            }
                        }
                        else
                        {
                            if (this.Core.Caret.Obj.View is PouViewObject pvoNodObj)
                            {
                                listJudges.Add(pvoNodObj.JudgeZones.FirstOrDefault(_judge =>
                                    {
                                        return _judge.E == Enum_PouJudgeZone.Center && _judge.Obj == this.Core.Caret.Obj;
                                    }));
                            }
                        }
                        break;
                    default:
                        // For other caret kinds, an argument is marked through its parent's view,
                        // whose Pin zone belongs to that argument.
                        if (this.Core.Caret.Obj is IPouArg)
                        {
                            if (this.Core.Caret.Obj.Parent.View is PouViewObject pvoPar)
                            {
                                listJudges.Add(pvoPar.JudgeZones.FirstOrDefault(_judge =>
                                    {
                                        return _judge.E == Enum_PouJudgeZone.Pin && _judge.Obj == this.Core.Caret.Obj;
                                    }));
                            }
                        }
                        else if (this.Core.Caret.Obj.View is PouViewObject pvoObj)
                        {
                            listJudges.Add(pvoObj.JudgeZones.FirstOrDefault(_judge =>
                                {
                                    return _judge.E == Enum_PouJudgeZone.Center && _judge.Obj == this.Core.Caret.Obj;
                                }));
                        }
                        break;
                }
            }
            listViews = listViews.Where(_view => _view != null).ToList();
            // Drops the null results from FirstOrDefault lookups that found no matching zone.
            listJudges = listJudges.Where(_judge => _judge != null).ToList();
            foreach (PouViewObject view in listViews)
            {
                // The first area seeds the rectangle and later ones union into it. Unioning into
                // the default empty Rect at (0,0) would stretch the result to the origin, so
                // boo_hasRoot guards against that.
                if (!boo_hasRoot) { boo_hasRoot = true; rec_root = view.GetLocation(); }
                else { rec_root.Union(view.GetLocation()); }
            }
            foreach (PouJudgeZone judge in listJudges)
            {
                if (!boo_hasRoot) { boo_hasRoot = true; rec_root = judge.GetLocation(); }
                else { rec_root.Union(judge.GetLocation()); }
            }

            if (boo_hasRoot)
            {
                // Maps the rectangle from object-local coordinates through the parent view, using
                // the caret's Net.
                rec_root = this.parent.TransformGlobal(this.Core.Caret.Net, rec_root);
                ctx.DrawRectangle(SelectionBrush, SelectionPen, rec_root);
            }
        }
        private void OnCorePropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change to the Caret property triggers a redraw; other property changes are
            // ignored.
            if (e.PropertyName.Equals("Caret")) { this.InvalidateVisual(); }
        }
    }
}
