/*
 * Draws the object a CAD editing step is working on, plus that step's auxiliary shapes, as GL
 * spirits on the parent canvas. It also drives the step from mouse movement and from a popup text
 * box. Setting Step tears down the old step's bindings and builds new ones: a transform group
 * collection gets one spirit per group, and a transform-from-one target gets a hidden spirit that
 * mirror spirits redraw under each transform. Any other target gets a single visible spirit.
 * Spirit lists only grow, so unused entries are cleared and unbound rather than removed. Decide,
 * Cancel and Undo advance, abandon or step back, and tell the editor when editing ends.
 */
using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.MessageBoxs;
using Draverio.Common.UI;
using Draverio.GL;
using Draverio.GL.Canvas;
using Draverio.GL.Spirits;
using Draverio.View.CAD.Editing.Steps;

namespace Draverio.View.CAD.Editing
{
    public class CADEditing : GLVAOVBOSpirit
    {
#region Step
        public static readonly DependencyProperty StepProperty
                           = DependencyProperty.Register("Step", typeof(CADEditingStep), typeof(CADEditing),
                               new PropertyMetadata(null, OnPropertyChanged_Step));
        public CADEditingStep Step
        {
            get => (CADEditingStep)GetValue(StepProperty);
            set => SetValue(StepProperty, value);
        }
        static void OnPropertyChanged_Step(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADEditing)
                ((CADEditing)d).OnStepChanged(e);
        }
        /// <summary>
        /// Runs for every Step assignment, including the ones Decide, Cancel, Undo and
        /// SettingBasePoint make, so all spirit rebinding and text box attachment happen here. The
        /// old step is unwound first so its event handlers stop touching spirits that the new step
        /// is about to reuse.
        /// </summary>
        protected virtual void OnStepChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is CADEditingStep)
            {
                CADEditingStep cedsold = (CADEditingStep)e.OldValue;
                if (cedsold.ShowTarget)
                {
                    if (cedsold.Target is ICADTransformGroupCollection)
                    {
                        ((ICADTransformGroupCollection)cedsold.Target).CollectionChanged -= OnTransformGroupCollectionChanged;
                        // The group spirits are emptied but kept in cadsps, so a later collection
                        // target can reuse them.
                        foreach (CADObject2GLSpirit c2gs in cadsps)
                        {
                            c2gs.Clear();
                            c2gs.Source = null;
                        }
                    }
                    else if (cedsold.Target is ICADTransformFromOne)
                    {
                        ((ICADTransformFromOne)cedsold.Target).TransformsChanged -= OnTransformFromOneTransformsChanged;
                        cad2glsp.Clear();
                        cad2glsp.Source = null;
                        // Bound mirrors form a run at the front of the list (see ResetFrom), so
                        // the first unbound one marks the end of the used range.
                        foreach (GLMirrorSpirit glms in mirrors)
                        {
                            if (glms.Source == null)
                                break;
                            glms.Source = null;
                            glms.Transform = MatrixF.Identity;
                        }
                    }
                    else
                    {
                        cad2glsp.Clear();
                        cad2glsp.Source = null;
                    }
                }
                // Auxiliary spirits are cleared whenever the old value is a step, whether or not
                // it showed its target. Spirits beyond the new step's auxiliary count therefore
                // stay cleared.
                for (int i = 0; i < auxsps.Count(); i++)
                {
                    auxsps[i].Clear();
                    auxsps[i].Source = null;
                }
            }
            if (e.NewValue is CADEditingStep)
            {
                CADEditingStep cednew = (CADEditingStep)e.NewValue;
                if (cednew.ShowTarget)
                {
                    if (cednew.Target is ICADTransformGroupCollection)
                    {
                        ICADTransformGroupCollection tgc = (ICADTransformGroupCollection)cednew.Target;
                        tgc.CollectionChanged += OnTransformGroupCollectionChanged;
                        ResetFrom(tgc);
                    }
                    else if (cednew.Target is ICADTransformFromOne)
                    {
                        ICADTransformFromOne tfo = (ICADTransformFromOne)cednew.Target;
                        tfo.TransformsChanged += OnTransformFromOneTransformsChanged;
                        cad2glsp.Source = cednew.Target;
                        cad2glsp.Reset();
                        cad2glsp.Target.UniformPen = CADEditor.EditingPen;
                        // The source spirit is built but hidden; the mirrors bound in ResetFrom
                        // draw its geometry once per transform instead.
                        cad2glsp.Target.IsVisible = false;
                        ResetFrom(tfo, 0);
                    }
                    else
                    {
                        cad2glsp.Source = cednew.Target;
                        cad2glsp.Reset();
                        cad2glsp.Target.UniformPen = CADEditor.EditingPen;
                        cad2glsp.Target.IsVisible = true;
                    }
                }
                // AuxiliaryPens is read at the same index as Auxiliaries, so it needs at least as
                // many entries. New spirits are created only when this step has more auxiliaries
                // than any earlier step had.
                for (int i = 0; i < cednew.Auxiliaries.Count(); i++)
                {
                    if (i >= auxsps.Count())
                    {
                        GLVAOVBOSpirit p = new GLVAOVBOSpirit(this.parent, false) { IsHitTestVisible = false };
                        CADObject2GLSpirit cad2gs = new CADObject2GLSpirit(editor, null, p, true);
                        cad2gs.Name = "正在编辑辅助图像";
                        cad2gs.Target.GL_DrawCode = 1;
                        cad2gs.Target.IsHitTestVisible = false;
                        auxsps.Add(cad2gs);
                        this.parent.Layers[1].Children.Add(cad2gs.Target);
                    }
                    auxsps[i].Source = cednew.Auxiliaries[i];
                    auxsps[i].Reset();
                    auxsps[i].Target.UniformPen = cednew.AuxiliaryPens[i];
                }
            }
            // With a step in place, the text box is bound to it and the step is fed the current
            // mouse point in the same order as OnMousePointChanged. This way the preview matches
            // the cursor without waiting for a move. The popup opens only if the mouse is over the
            // canvas and the input selection menu is closed.
            if (this.Step != null)
            {
                textbox.AttachStep(this.Step);
                textboxpopup.IsOpen = IsMouseOver && !textbox.IsInputSelectMenuOpened();
                textbox.ApplyInput();
                if (!normalize.NormalizeFromMouse(this.Step, this.MousePoint))
                    this.Step.MouseModify(this.MousePoint);
                textbox.UpdateInput();
            }
            else
            {
                // With no step, the popup closes and the normalizer discards its state.
                textbox.DetachStep();
                textboxpopup.IsOpen = false;
                normalize.NormalizeDiscard();
            }
        }
#endregion
        CADEditor editor;
#region Spirits
        /// <summary>
        /// Draws a single-object target and also serves as the source that every mirror redraws.
        /// The lists below hold auxiliary spirits, one spirit per transform group, and one mirror
        /// per transform of a transform-from-one target.
        /// </summary>
        CADObject2GLSpirit cad2glsp;
        List<CADObject2GLSpirit> auxsps;
        List<CADObject2GLSpirit> cadsps;
        List<GLMirrorSpirit> mirrors;
        /// <summary>
        /// Grows cadsps to at least tgc.Count, adding each new spirit to canvas layer 1. It never
        /// shrinks, so cadsps can be longer than the collection.
        /// </summary>
        protected void ResizeFrom(ICADTransformGroupCollection tgc)
        {
            while (cadsps.Count() < tgc.Count)
            {
                GLVAOVBOSpirit sp = new GLVAOVBOSpirit(this.parent, false) { IsHitTestVisible = false };
                CADObject2GLSpirit cad2gs = new CADObject2GLSpirit(editor, null, sp, true);
                cad2gs.Name = "阵列项";
                cad2gs.Target.GL_DrawCode = 1;
                cad2gs.Target.IsHitTestVisible = false;
                cadsps.Add(cad2gs);
                this.parent.Layers[1].Children.Add(cad2gs.Target);
            }
        }
        /// <summary>
        /// Rebinds every spirit in cadsps to the group at its index, clearing and unbinding a slot
        /// when the collection yields null for it.
        /// </summary>
        protected void ResetFrom(ICADTransformGroupCollection tgc)
        {
            ResizeFrom(tgc);
            for (int i = 0; i < cadsps.Count(); i++)
            {
                CADObject2GLSpirit cad2gs = cadsps[i];
                ICADTransformGroup tg = tgc[i];
                if (tg != null)
                {
                    cad2gs.Source = tg;
                    cad2gs.Reset();
                    cad2gs.Target.UniformPen = CADEditor.EditingPen;
                }
                else
                {
                    cad2gs.Clear();
                    cad2gs.Source = null;
                }
            }
        }
        /// <summary>
        /// Treats the added groups as the last ones in the collection. With 5 groups after 2 were
        /// added, index starts at 5 - 2 = 3, so slots 3 and 4 are bound to the new items. The
        /// ResetFrom call first makes sure there are enough slots.
        /// </summary>
        protected void AddFrom(ICADTransformGroupCollection tgc, IEnumerable<ICADTransformGroup> tgs)
        {
            ResetFrom(tgc);
            int count = tgs.Count(), index = tgc.Count - count;
            foreach (ICADTransformGroup tg in tgs)
            {
                CADObject2GLSpirit cad2gs = cadsps[index++];
                cad2gs.Source = tg;
                cad2gs.Reset();
                cad2gs.Target.UniformPen = CADEditor.EditingPen;
            }
        }
        protected void ResizeFrom(ICADTransformFromOne tfo)
        {
            while (mirrors.Count() < tfo.GetTransCount())
            {
                GLMirrorSpirit mirs = new GLMirrorSpirit(this.parent);
                mirrors.Add(mirs);
                this.parent.Layers[1].Children.Add(mirs);
            }
        }
        /// <summary>
        /// Updates mirrors from start onward. Each index below the transform count gets that
        /// transform and draws cad2glsp's target. Past the count, mirrors are unbound until one is
        /// found already unbound, which is enough because bound mirrors sit at the front of the
        /// list.
        /// </summary>
        protected void ResetFrom(ICADTransformFromOne tfo, int start)
        {
            ResizeFrom(tfo);
            for (int i = start; i < mirrors.Count; i++)
            {
                GLMirrorSpirit mirs = mirrors[i];
                if (i < tfo.GetTransCount())
                {
                    mirs.Transform = tfo.GetTransform(i);
                    mirs.Source = cad2glsp.Target;
                }
                else
                {
                    if (mirs.Source == null)
                        break;
                    mirs.Source = null;
                    mirs.Transform = MatrixF.Identity;
                }
            }
        }
#endregion
#region Events
        private void OnTransformGroupCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!(sender is ICADTransformGroupCollection))
                return;
            ICADTransformGroupCollection tgc = (ICADTransformGroupCollection)sender;
            // Any change that carries new items goes through AddFrom; notifications without new
            // items rebuild every slot.
            if (e.NewItems != null)
                AddFrom(tgc, e.NewItems.Cast<ICADTransformGroup>());
            else
                ResetFrom(tgc);
        }
        private void OnTransformFromOneTransformsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!(sender is ICADTransformFromOne))
                return;
            ICADTransformFromOne tfo = (ICADTransformFromOne)sender;
            ResizeFrom(tfo);
            switch (e.Action)
            {
                // Rebinding starts at the earliest index touched by the change, taken from the
                // current count, the old start and the new start. Max with 0 guards the -1 that a
                // change without a known position reports. Example: 6 transforms after an insert
                // at 2 gives min(6, 2) = 2, so mirrors 2 to 5 are rebound and any past 5 are
                // unbound.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add: { int index = tfo.GetTransCount(); if (e.OldItems != null) index = Math.Min(index, e.OldStartingIndex); if (e.NewItems != null) index = Math.Min(index, e.NewStartingIndex); index = Math.Max(index, 0); ResetFrom(tfo, index); break; }
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move: { int index = tfo.GetTransCount(); if (e.OldItems != null) index = Math.Min(index, e.OldStartingIndex); if (e.NewItems != null) index = Math.Min(index, e.NewStartingIndex); index = Math.Max(index, 0); ResetFrom(tfo, index); break; }
                // A replacement keeps the count, so only the mirror at the replaced position gets
                // its new transform.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace: { mirrors[e.NewStartingIndex].Transform = tfo.GetTransform(e.NewStartingIndex); break; }
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove: { int index = tfo.GetTransCount(); if (e.OldItems != null) index = Math.Min(index, e.OldStartingIndex); if (e.NewItems != null) index = Math.Min(index, e.NewStartingIndex); index = Math.Max(index, 0); ResetFrom(tfo, index); break; }
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset: { ResetFrom(tfo, 0); break; }
            }
        }
#endregion
#region TextboxPopup
        PopupNotTop textboxpopup;
        CADEditingNormalize normalize;
#region IsMouseOver
        public static readonly DependencyProperty IsMouseOverProperty
            = DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(CADEditing),
                new PropertyMetadata(false, OnPropertyChanged_IsMouseOver));
        public bool IsMouseOver
        {
            get => (bool)GetValue(IsMouseOverProperty);
            set => SetValue(IsMouseOverProperty, value);
        }
        static void OnPropertyChanged_IsMouseOver(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADEditing)
                ((CADEditing)d).OnIsMouseOverChanged(e);
        }
        /// <summary>
        /// The open input selection menu keeps the popup open after the mouse leaves the canvas.
        /// </summary>
        protected virtual void OnIsMouseOverChanged(DependencyPropertyChangedEventArgs e)
        {
            textboxpopup.IsOpen = Step != null && (IsMouseOver || textbox.IsInputSelectMenuOpened());
        }
#endregion
#region WpfPoint
        public static readonly DependencyProperty WpfPointProperty
            = DependencyProperty.Register("WpfPoint", typeof(System.Windows.Point), typeof(CADEditing),
                new PropertyMetadata(default(System.Windows.Point), OnPropertyChanged_WpfPoint));
        public System.Windows.Point WpfPoint
        {
            get => (System.Windows.Point)GetValue(WpfPointProperty);
            set => SetValue(WpfPointProperty, value);
        }
        static void OnPropertyChanged_WpfPoint(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADEditing)
                ((CADEditing)d).OnWpfPointChanged(e);
        }
        protected virtual void OnWpfPointChanged(DependencyPropertyChangedEventArgs e)
        {
            // The popup sits 8 units right of and below the point, relative to the editor's CAD
            // panel as set in the constructor. While the popup is closed, its position is not
            // updated.
            if (textboxpopup.IsOpen)
            {
                textboxpopup.HorizontalOffset = WpfPoint.X + 8;
                textboxpopup.VerticalOffset = WpfPoint.Y + 8;
            }
        }
#endregion
#region MousePoint
        public static readonly DependencyProperty MousePointProperty
            = DependencyProperty.Register("MousePoint", typeof(PointF), typeof(CADEditing),
                new PropertyMetadata(default(PointF), OnPropertyChanged_MousePoint));
        public PointF MousePoint
        {
            get => (PointF)GetValue(MousePointProperty);
            set => SetValue(MousePointProperty, value);
        }
        static void OnPropertyChanged_MousePoint(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CADEditing)
                ((CADEditing)d).OnMousePointChanged(e);
        }
        /// <summary>
        /// Typed input is applied before the mouse point so both reach the step. When the
        /// normalizer does not take the point, the step gets the raw point, and the text box is
        /// then refreshed from the step.
        /// </summary>
        protected virtual void OnMousePointChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.Step != null)
            {
                textbox.ApplyInput();
                if (!normalize.NormalizeFromMouse(this.Step, this.MousePoint))
                    this.Step.MouseModify(this.MousePoint);
                textbox.UpdateInput();
            }
        }
#endregion
#region CADEditingTextBox
        CADEditingTextBox textbox;
        public CADEditingTextBox TextBox => textbox;
#endregion
#endregion
#region Constructor
        /// <summary>
        /// purespirit is the GL target of cad2glsp. Layer 1 of the canvas holds the drawn objects
        /// and layer 2 holds the normalizer. The text box popup is attached to the canvas and stays
        /// closed until a step is set.
        /// </summary>
        public CADEditing(GLCanvas _parent, CADEditor _editor) : base(_parent, false)
        {
            GLVAOVBOSpirit purespirit = new GLVAOVBOSpirit(_parent, false) { IsHitTestVisible = false };
            editor = _editor;
            cad2glsp = new CADObject2GLSpirit(editor, null, purespirit, true);
            auxsps = new List<CADObject2GLSpirit>();
            cadsps = new List<CADObject2GLSpirit>();
            mirrors = new List<GLMirrorSpirit>();

            textboxpopup = new PopupNotTop();
            textbox = new CADEditingTextBox(this);
            normalize = new CADEditingNormalize(parent, editor);

            this.IsHitTestVisible = false;
            cad2glsp.Name = "正在编辑图像";
            cad2glsp.Target.GL_DrawCode = 1;
            cad2glsp.Target.IsHitTestVisible = false;
            parent.Layers[1].Children.Add(cad2glsp.Target);
            parent.Layers[2].Children.Add(normalize);
            textboxpopup.PlacementTarget = _editor.UI_CADPanel;
            textboxpopup.Placement = PlacementMode.RelativePoint;
            textboxpopup.AllowsTransparency = true;
            textboxpopup.Child = textbox;
            textboxpopup.IsOpen = false;
            parent.AttachVisual(textboxpopup);
        }
#endregion
#region Functional Method
        /// <summary>
        /// Applies typed input, then asks the step for the next one; null means the command is
        /// finished, so editing ends. An exception from either call is shown as an error message
        /// and leaves the current step in place.
        /// </summary>
        public void Decide()
        {
            if (Step == null)
                return;
            try
            {
                textbox.ApplyInput();
                CADEditingStep ss = Step.Next();
                if (ss == null)
                {
                    Step = null;
                    editor.CancelEditing();
                }
                else
                {
                    Step = ss;
                }
            }
            catch (Exception e)
            {
                App.MW.ShowUnder(e.Message, Enum_MessageBoxIcon.Error);
            }
        }
        public void Cancel()
        {
            if (Step == null)
                return;
            // The step is cancelled while it is still set, before clearing it triggers the
            // teardown in OnStepChanged.
            Step.Cancel();
            Step = null;
            editor.CancelEditing();
        }
        public void Undo()
        {
            if (Step == null)
                return;
            // Previous returning null means there is nothing to go back to, so editing ends as in
            // Cancel.
            Step = Step.Previous();
            if (Step == null)
                editor.CancelEditing();
        }
        /// <summary>
        /// Only a mouse action step can be wrapped in a BaselineStep; any other step, or none, is
        /// left unchanged.
        /// </summary>
        public void SettingBasePoint()
        {
            if (Step == null)
                return;
            if (!(Step is CADMouseActionStep))
                return;
            Step = new BaselineStep((CADMouseActionStep)Step);
        }
#endregion
    }
}
