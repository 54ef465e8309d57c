/*
 * Mirrors a CAD shape into a GL VAO/VBO spirit. Each CAD item is built into a CADObject2GLPoints:
 * the single source, or each item of a sequence or transform group. Their GL point lists are
 * spliced into the target's PointSources starting at targetindex. The points list and that slice
 * of target.PointSources are kept in the same order, so any insert or remove lands at targetindex
 * plus the item index. Source events keep the mirror current: a Reset notification rebuilds
 * everything, single adds and removes patch both lists, and a Transform change on a group is
 * copied onto the target. Non-virtual instances also forward the target's memory-occupied
 * notifications to the editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Collection;
using Draverio.Common.Maths.Geometries;
using Draverio.GL;
using Draverio.GL.Shapes;
using Draverio.GL.Spirits;

namespace Draverio.View.CAD
{
    /// <summary>
    /// CAD对象-->GL的对象构造器。
    /// 1，把当前对象的名字传到GL结构中；
    /// 2，把当前对象分解成多个点击因子；
    /// 3，创建镜像时的关联镜像关系；
    /// 4，维护自身数据更新(包括clear和add操作)。
    /// </summary>
    public class CADObject2GLSpirit : IDisposable
    {
        private string name;
        private CADEditor editor;
        private ICADObject source;
        private GLVAOVBOSpirit target; //新创建的gl图像。
        /// <summary>
        /// Offset of this object's first entry in target.PointSources; entry i of points sits at
        /// targetindex + i there.
        /// </summary>
        private int targetindex;
        private List<CADObject2GLPoints> points;
        /// <summary>
        /// Fixed at construction; when true, memory-occupied changes are never reported to the
        /// editor.
        /// </summary>
        private bool isvirtual;
        /// <summary>
        /// Recomputed by Reset: it starts true and stays true only if each built item is an
        /// ICADLine with IsVirtual set, so an empty sequence or a null source leaves it true. It
        /// selects the dashed or the solid uniform pen.
        /// </summary>
        private bool isalldash;


        /// <summary>
        /// [总的构建函数]根据输入的CAD图形元素、即将要装配到目标中的GL对象，来构造一个CAD图形的解析器。
        /// 当解析器不是虚拟时，解析器会反馈编辑器状态；当解析器处于虚拟时，则不会反馈状态数据。虚拟状态的解析器用于立即操作。
        /// </summary>
        public CADObject2GLSpirit(CADEditor _editor, ICADObject _source, GLVAOVBOSpirit _target, bool _isvirtual)
        {
            name = "CADObject2GLSpirit";
            editor = _editor;
            points = new List<CADObject2GLPoints>();
            // By default the entries are appended after whatever the target already holds; with no
            // target, or no PointSources, the offset is 0.
            targetindex = _target?.PointSources?.Count ?? 0;
            // Must be assigned before Target below, because _SetTarget reads it to decide whether
            // to listen for memory notifications.
            isvirtual = _isvirtual;
            Source = _source;
            // points is still empty here, so the setter only hooks notifications and sets the pen;
            // Reset then builds the items and inserts them at targetindex.
            Target = _target;

            Reset();
        }
        public void Dispose()
        {
            // Clear removes this object's slice from the target first, so the Target = null that
            // follows has zero entries to remove and only stops listening.
            Clear();
            Source = null;
            Target = null;

            if(points != null)
            {
                points.Dispose();
            }
            points?.Clear();
            target = null;
            points = null;
        }
        /// <summary>
        /// Same teardown as Dispose, except the target field is nulled directly instead of through
        /// the setter, so no EndListenMemoryOccupied call is made on it.
        /// </summary>
        public void DisposeIgnoreTarget()
        {
            Clear();
            Source = null;
            if (points != null)
            {
                points.Dispose();
            }
            points?.Clear();
            target = null;
            points = null;
        }
        public override string ToString()
        {
            return Name;
        }


        /// <summary>
        /// 名称。
        /// </summary>
        public string Name
        {
            get{return name;}
            set{_SetName(value);}
        }

        /// <summary>
        /// 绑定的编辑器。
        /// </summary>
        public CADEditor Editor
        {
            get{return editor;}
        }

        /// <summary>
        /// 源。
        /// </summary>
        public ICADObject Source
        {
            get{return source; }
            set{_SetSource(value);}
        }

        /// <summary>
        /// 目标。
        /// </summary>
        public GLVAOVBOSpirit Target
        {
            get{return target; }
            set{_SetTarget(value);}
        }
        public int TargetIndex
        {
            get { return targetindex; }
            set { targetindex = value; }
        }

        /// <summary>
        /// 点击因子。[这些因子有助于让用户检测鼠标动作]
        /// </summary>
        public IList<CADObject2GLPoints> Points
        {
            get{ return points;}
        }

        /// <summary>
        /// 虚拟对象。
        /// </summary>
        public bool IsVirtual
        {
            get { return isvirtual; }
        }

        /// <summary>
        /// 是否全部为虚线。
        /// </summary>
        public bool IsAllDash
        {
            get { return isalldash; }
        }

        /// <summary>
        /// Pushes the name to every points object built so far; items built later copy Name when
        /// they are created.
        /// </summary>
        protected void _SetName(string value)
        {
            name = value;
            foreach(CADObject2GLPoints point in points)
            {
                point.Name = value;
            }
        }
        /// <summary>
        /// Unhooks the old source's PropertyChanged and, depending on its interface, its collection
        /// event, then hooks the same events on the new value. Points are not rebuilt here; Reset
        /// does that.
        /// </summary>
        protected void _SetSource(ICADObject value)
        {
            if (source != null)
            {
                source.PropertyChanged -= OnSourcePropertyChanged;
            }

            if (source is ICADSequence)
            {
                ((ICADSequence)source).CollectionChanged -= OnSequenceCollectionChanged;
            }
            if(source is ICADTransformGroup)
            {
                ((ICADTransformGroup)source).CollectionChanged -= OnTransfromGroupCollectionChanged;
            }

            source = value;

            if (source != null)
            {
                source.PropertyChanged += OnSourcePropertyChanged;
            }

            if (source is ICADSequence)
            {
                ((ICADSequence)source).CollectionChanged += OnSequenceCollectionChanged;
            }
            if (source is ICADTransformGroup)
            {
                ((ICADTransformGroup)source).CollectionChanged += OnTransfromGroupCollectionChanged;
            }
        }
        /// <summary>
        /// Moves this object's slice between targets. It stops listening on the old target and
        /// removes points.Count entries at targetindex. It then inserts the current points' GL
        /// targets at the same targetindex in the new target and sets its pen from isalldash.
        /// targetindex is not recomputed for the new target.
        /// </summary>
        protected void _SetTarget(GLVAOVBOSpirit value)
        {
            if (target != null)
            {
                if (!isvirtual)
                {
                    target?.EndListenMemoryOccupied(OnMemoryOccupiedChanging, OnMemoryOccupiedChanged);
                }
                target.PointSources_RemoveRange(targetindex, points.Count());
            }

            target = value;

            if (target != null)
            {
                if (!isvirtual)
                {
                    target.StartListenMemoryOccupied(OnMemoryOccupiedChanging, OnMemoryOccupiedChanged);
                }
                target.PointSources_AddRange(targetindex, points.Select(pt => pt.Target).ToList());
                target.UniformPen = isalldash ? CADEditor.WhiteDashPen : CADEditor.WhitePen;
            }
        }
        /// <summary>
        /// A negative targetindex makes it report the whole target's MemoryOccupied. Otherwise it
        /// sums the Data counts of each point's GL target, counting null links as 0.
        /// </summary>
        public int GetMemoryOccupiedCount()
        {
            if(target!=null && targetindex<0)
            {
                return target.MemoryOccupied;
            }
            return points.Sum(pt => pt?.Target?.Data?.Count ?? 0);
        }

        /// <summary>
        /// Resets the pen to solid, removes points.Count entries at targetindex from the target,
        /// then disposes and empties points; Source and Target stay attached.
        /// </summary>
        public void Clear()
        {
            if (target != null)
            {
                target.UniformPen = CADEditor.WhitePen;
                if (points != null && points.Count() > 0)
                {
                    target.PointSources_RemoveRange(targetindex, points.Count());
                }
            }
            if (points != null)
            {
                points.Dispose();
                points.Clear();
            }
        }
        /// <summary>
        /// Rebuilds from scratch: after Clear, it builds one points object per sequence or group
        /// item, or one for a plain source, and inserts all of them at targetindex. Example: two
        /// dashed lines plus one non-line item give three entries and isalldash false, so the solid
        /// pen is used.
        /// </summary>
        public void Reset()
        {
            Clear();

            // points is null only after Dispose or DisposeIgnoreTarget, so a disposed instance is
            // not rebuilt.
            if(points == null)
            {
                return;
            }
            isalldash = true;
            if (source is ICADSequence)
            {
                foreach (ICADObject obj in ((ICADSequence)source).Items)
                {
                    CADObject2GLPoints pt = CADObject2GLPoints.Build(editor, this, obj);
                    pt.Name = Name;
                    points.Add(pt);
                    isalldash &= (obj as ICADLine)?.IsVirtual ?? false;//任何非线对象都会让isalldash保持false。
                }
            }
            else if (source is ICADTransformGroup)
            {
                foreach (ICADObject obj in ((ICADTransformGroup)source).Items)
                {
                    CADObject2GLPoints pt = CADObject2GLPoints.Build(editor, this, obj);
                    pt.Name = Name;
                    points.Add(pt);
                    isalldash &= (obj as ICADLine)?.IsVirtual ?? false;
                }
            }
            else if (source != null)
            {
                CADObject2GLPoints pt = CADObject2GLPoints.Build(editor, this, source);
                pt.Name = Name;
                points.Add(pt);
                isalldash &= (source as ICADLine)?.IsVirtual ?? false;
            }
            if (target != null)
            {
                target.UniformPen = isalldash ? CADEditor.WhiteDashPen : CADEditor.WhitePen;
                target.PointSources_AddRange(targetindex, points.Select(pt => pt.Target).ToList());
                // Only transform groups carry a matrix; any other source sets the target back to
                // identity, so an earlier group transform does not remain.
                if (source is ICADTransformGroup)
                {
                    ICADTransformGroup group = (ICADTransformGroup)source;
                    target.Transform = group.Transform;
                }
                else
                {
                    target.Transform = Draverio.Common.Maths.Geometries.MatrixF.Identity;
                }
            }
        }

        /// <summary>
        /// Builds a virtual copy bound to another spirit. It is constructed with no source and no
        /// target, so no events are hooked and nothing is inserted. Its fields are then set
        /// directly, so the mirror does not follow source changes or report memory changes. Each
        /// point is mirrored for the new target and appended after that target's existing entries.
        /// </summary>
        public CADObject2GLSpirit CreateMirror(GLVAOVBOSpirit _newtarget)
        {
            //VBO镜像不确保镜像是否好使用，镜像的设计主要是为了稳定性和测试鼠标探针。
            CADObject2GLSpirit s = new CADObject2GLSpirit(editor, null, null, true);
            s.name = "镜像图像";
            s.source = source;
            s.target = _newtarget;
            s.targetindex = _newtarget.PointSources.Count;
            foreach (CADObject2GLPoints pt in points)
            {
                CADObject2GLPoints newpt = pt.CreateMirror(_newtarget);
                s.points.Add(newpt);
            }
            // The points go in at the mirror's targetindex recorded just above.
            _newtarget.PointSources_AddRange(s.targetindex, s.points.Select(pt => pt.Target));
            return s;
        }


        /// <summary>
        /// Reports to the editor, passing this instance, before the target's memory count changes;
        /// the handler below reports after the change.
        /// </summary>
        private void OnMemoryOccupiedChanging(object sender, PropertyChangingEventArgs e)
        {
            if (!isvirtual)
            {
                editor?.IvDataCountChanging(this);
            }
        }
        private void OnMemoryOccupiedChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!isvirtual)
            {
                editor?.IvDataCountChanged(this);
            }
        }

        /// <summary>
        /// Acts only on a Transform change of a transform-group source, copying the group's matrix
        /// to the target; any other property change is ignored.
        /// </summary>
        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //transform也可以成为ICADObject实例
            if (e.PropertyName == "Transform" && source is ICADTransformGroup)
            {
                ICADTransformGroup group = (ICADTransformGroup)source;
                if (target != null)
                {
                    target.Transform = group.Transform;
                }
            }
        }
        /// <summary>
        /// Only the first item of an Add or Remove is handled; its index is used directly in points
        /// and offset by targetindex in target.PointSources, so both lists must stay in step with the sequence.
        /// Move and Replace are ignored.
        /// </summary>
        private void OnSequenceCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ICADObject op = null;
            CADObject2GLPoints pt2 = null;
            switch (e.Action)
            {
                // A Reset notification rebuilds every entry and re-inserts them at targetindex.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    Reset();
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    if (e.NewItems[0] is ICADObject)
                    {
                        op = (ICADObject)e.NewItems[0];
                        pt2 = CADObject2GLPoints.Build(editor, this, op);
                        pt2.Name = Name;
                        points.Insert(e.NewStartingIndex, pt2);
                        if (target != null)
                        {
                            // Example: with targetindex 5, an item added at sequence index 2 goes
                            // to points[2] and to target.PointSources[7].
                            target.PointSources.Insert(targetindex + e.NewStartingIndex, pt2.Target);
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    if (e.OldItems[0] is ICADObject)
                    {
                        op = (ICADObject)e.OldItems[0];
                        pt2 = points[e.OldStartingIndex];
                        points.RemoveAt(e.OldStartingIndex);
                        if (target != null)
                        {
                            target.PointSources.RemoveAt(targetindex + e.OldStartingIndex);
                        }
                        // The points object is disposed only after it has left both lists.
                        pt2.Dispose();
                    }
                    break;
            }
        }
        /// <summary>
        /// Handles the group's collection the same way the sequence handler does. Only the first
        /// added or removed item is applied, at its index in points and at targetindex plus that
        /// index in target.PointSources; Move and Replace are ignored.
        /// </summary>
        private void OnTransfromGroupCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ICADObject op = null;
            CADObject2GLPoints pt2 = null;
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    Reset();
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    if (e.NewItems[0] is ICADObject)
                    {
                        op = (ICADObject)e.NewItems[0];
                        pt2 = CADObject2GLPoints.Build(editor, this, op);
                        pt2.Name = Name;
                        points.Insert(e.NewStartingIndex, pt2);
                        if (target != null)
                        {
                            // Example: with targetindex 0, an item added at group index 3 lands at
                            // points[3] and PointSources[3].
                            target.PointSources.Insert(targetindex + e.NewStartingIndex, pt2.Target);
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    if (e.OldItems[0] is ICADObject)
                    {
                        op = (ICADObject)e.OldItems[0];
                        pt2 = points[e.OldStartingIndex];
                        points.RemoveAt(e.OldStartingIndex);
                        if (target != null)
                        {
                            target.PointSources.RemoveAt(targetindex + e.OldStartingIndex);
                        }
                        pt2.Dispose();
                    }
                    break;
            }
        }
    }
}
