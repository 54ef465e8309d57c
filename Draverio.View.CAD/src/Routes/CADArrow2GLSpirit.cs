/*
 * Keeps the arrow list of a GLArrowSpirit in step with an observable list of objects, giving each
 * object one GLArrow at its end point that points along its end direction. Changes to Objects
 * become index-based ArrowRemoveRange and ArrowInsertRange calls on the target, while Reset
 * rebuilds the whole list. A PropertyChanged handler is hooked on each tracked object and copies a
 * fresh position and direction into its existing arrow. AddRange and RemoveRange suppress the
 * per-item events and raise their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.Specialized;

using Draverio.Common;
using Draverio.Common.Maths;
using Draverio.Common.Maths.Geometries;

using Draverio.GL;
using Draverio.GL.Spirits;

using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Routes;

namespace Draverio.View.CAD.Routes
{
    /// <summary>
    /// 创建连接到目标ArrowSpirit的连接点
    /// </summary>
    public class CADArrow2GLSpirit<T> : IDisposable where T : INotifyPropertyChanged
    {
        private CADEditor editor;

        /// <summary>
        /// May be null; the dictionary and the object subscriptions are still kept up to date, but
        /// no arrows are pushed anywhere.
        /// </summary>
        private GLArrowSpirit target;
        private System.Collections.ObjectModel.ObservableCollection<T> objects;
        /// <summary>
        /// One entry for each object in Objects, so adding the same object twice makes
        /// Dictionary.Add throw.
        /// </summary>
        private Dictionary<T, GLArrow> object2arrows;

        /// <summary>
        /// Set during AddRange and RemoveRange so the per-item events are skipped; AddRange then
        /// handles one batched event, RemoveRange one event per removed object, from the end.
        /// </summary>
        private bool _ignore_collectionchanged;

        /// <summary>
        /// The collection handler is hooked before Target is assigned, so setting Target runs Reset
        /// on the new, empty list and clears the target's arrows.
        /// </summary>
        public CADArrow2GLSpirit(CADEditor _editor, GLArrowSpirit _target)
        {
            this.editor = _editor;

            this.objects = new System.Collections.ObjectModel.ObservableCollection<T>();
            this.object2arrows = new Dictionary<T, GLArrow>();
            this.objects.CollectionChanged += OnCollectionChanged;

            this.Target = _target;
        }

        public void Dispose()
        {
            this.objects.CollectionChanged -= OnCollectionChanged;
            this.objects.Clear();
            this.Target = null;
        }

        public CADEditor Editor { get { return this.editor; } }

        public GLArrowSpirit Target { get { return this.target; } set { this._SetTarget(value); } }
        public System.Collections.Generic.IList<T> Objects { get { return this.objects; } }
        protected System.Collections.Generic.IDictionary<T, GLArrow> Object2Arrows { get { return this.object2arrows; } }

        /// <summary>
        /// The old target is left with no arrows and the new one is rebuilt from the current
        /// Objects; setting null leaves the dictionary and the handlers in place.
        /// </summary>
        protected void _SetTarget(GLArrowSpirit value)
        {
            if (this.target != null)
            {
                this.target.Arrows.Clear();
            }

            this.target = value;

            if (this.target != null)
            {
                this.Reset();
            }
        }

        /// <summary>
        /// The range is materialized once, so it is enumerated only once and its count is known.
        /// The batched event starts at the first added index: with 3 existing items and 2 added, it
        /// is 3.
        /// </summary>
        public void AddRange(System.Collections.Generic.IEnumerable<T> range)
        {
            var list = range.ToList();
            this._ignore_collectionchanged = true;
            foreach (var t in list)
            {
                this.objects.Add(t);
            }
            this._ignore_collectionchanged = false;
            this.OnCollectionChanged(this.objects, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list, this.objects.Count() - list.Count));
        }
        /// <summary>
        /// Only objects that already have an arrow are removed, and every occurrence of them goes.
        /// The list is rebuilt from a snapshot while events are muted, so the Reset raised by Clear
        /// is also skipped.
        /// </summary>
        public void RemoveRange(System.Collections.Generic.IEnumerable<T> range)
        {
            var temps = new HashSet<T>();
            var list = this.objects.ToList();

            foreach (var t in range)
            {
                if (this.object2arrows.ContainsKey(t) == true)
                {
                    temps.Add(t);
                }
            }

            this._ignore_collectionchanged = true;
            this.objects.Clear();
            foreach(var t in list)
            {
                if(temps.Contains(t) == false)
                {
                    this.objects.Add(t);
                }
            }
            this._ignore_collectionchanged = false;
            // Events are raised from the highest index down, so each index is still valid in the
            // target: for [a,b,c,d] with b and d removed, d goes at 3 and then b at 1.
            for (var i = list.Count - 1; i >= 0; --i)
            {
                if (temps.Contains(list[i]) == true)
                {
                    this.OnCollectionChanged(this.objects, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, list[i], i));
                }
            }
        }

        /// <summary>
        /// Every tracked object is unhooked before the dictionary is cleared, so no stale handlers
        /// remain; each object is then hooked again as it is re-added.
        /// </summary>
        public void Reset()
        {
            foreach (var t in this.object2arrows.Keys)
            {
                t.PropertyChanged -= OnObjectPropertyChanged;
            }
            // When a target is set, it is frozen while its arrow list is rebuilt in the order
            // of Objects.
            if (this.target != null)
            {
                this.target.IsFrozen = true;
                this.target.Arrows.Clear();
            }
            this.object2arrows.Clear();

            for (var i = 0; i < this.objects.Count(); ++i)
            {
                var t = this.objects[i];
                var arrow = this.GetArrow(t);

                t.PropertyChanged += OnObjectPropertyChanged;
                this.object2arrows.Add(t, arrow);
                if (this.target != null)
                {
                    this.target.Arrows.Add(arrow);
                }
            }
            if (this.target != null)
            {
                this.target.IsFrozen = false;
            }
        }
        /// <summary>
        /// The first interface that matches decides the arrow, so a route preview object is read as
        /// such even if it also implements the other interfaces. Any other type gets null.
        /// </summary>
        public GLArrow GetArrow(T obj)
        {
            if (obj is ICADRoutePreviewObject)
            {
                var route = (ICADRoutePreviewObject)obj;
                return this.GetArrow(route.EndPoint, route.EndDirection);
            }
            else if (obj is ICADRoutedObject)
            {
                var route = (ICADRoutedObject)obj;
                return this.GetArrow(route.EndPoint, route.EndDirection);
            }
            else if (obj is ICADObject)
            {
                var o = (ICADObject)obj;
                return this.GetArrow(o.EndPoint, o.EndDirection);
            }
            return null;
        }
        /// <summary>
        /// The arrow size is fixed at 16 by 10, and the direction is normalized so only its heading
        /// matters.
        /// </summary>
        public GLArrow GetArrow(Draverio.Common.Maths.Geometries.PointF p, Draverio.Common.Maths.Geometries.VectorF v)
        {
            var p2 = p;
            var v2 = v;
            v2.Normalize();
            return new GLArrow(p2, v2, new SizeF(16.0F, 10.0F));
        }

        /// <summary>
        /// A Reset action, such as Clear, rebuilds everything. Otherwise removals run before
        /// insertions, so a Replace or Move event removes the old block and then inserts at the new
        /// index.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if(this._ignore_collectionchanged == true)
            {
                return;
            }

            if(e.Action == NotifyCollectionChangedAction.Reset)
            {
                this.Reset();
                return;
            }

            if (e.OldItems != null)
            {
                foreach (T t in e.OldItems)
                {
                    t.PropertyChanged -= OnObjectPropertyChanged;
                    this.object2arrows.Remove(t);
                }
                if (this.target != null)
                {
                    // The removed items are taken to be one contiguous block starting at
                    // OldStartingIndex.
                    this.target.ArrowRemoveRange(e.OldStartingIndex, e.OldItems.Count);
                }
            }

            if(e.NewItems != null)
            {
                List<GLArrow> arrows = new List<GLArrow>();

                foreach(T t in e.NewItems)
                {
                    var arrow = this.GetArrow(t);

                    t.PropertyChanged += OnObjectPropertyChanged;
                    this.object2arrows.Add(t, arrow);
                    arrows.Add(arrow);
                }
                if (this.target != null)
                {
                    this.target.ArrowInsertRange(e.NewStartingIndex, arrows);
                }
            }
        }
        /// <summary>
        /// Any property change recomputes the arrow. The values are copied into the existing
        /// instance, so the target's list and the dictionary keep the same object.
        /// </summary>
        private void OnObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if((sender is T) == false)
            {
                return;
            }

            var o = (T)sender;
            GLArrow arrow = null;
            if(this.object2arrows.TryGetValue(o, out arrow) == false)
            {
                return;
            }

            var temp = this.GetArrow(o);
            arrow.P = temp.P;
            arrow.V = temp.V;
        }
    }
}
