using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.IO;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.UI;
using Draverio.Core.CAD.IO.Dxfs;
using Draverio.Core.CAD.Routes;
using Draverio.Core.CAD.Shapes.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Core.CAD
{
    /// <summary>
    /// The CAD drawing (MainCore.CAD, the core of the CAD editor and its layer dialog): its objects,
    /// its layers, the undo stack that the editing steps and change commands go through, and its
    /// load and save through a CAD reader or writer.
    /// </summary>
    public partial class CAD : ICAD
    {
        /// <summary>
        /// A new drawing holds one layer, named "1" with index 1, the first name the layer dialog
        /// gives; the dialog keeps at least one layer, so every object always has one.
        /// </summary>
        public CAD()
        {
            layers.CollectionChanged += (s, e) => LayersChanged?.Invoke(this, e);
            layers.Add(new CADLayer { Name = "1", Index = 1 });
        }

        /// <summary>
        /// The DXF elements kept from the drawing it was loaded from, so that DxfWriter writes back
        /// its headers, tables and blocks and replaces only the entities.
        /// </summary>
        internal List<DxfElement> dxfelems;

        private string filename;
        private bool ismodified;
        private bool independent;
        private ICADArgument argument;
        private ICADLayer layeroneditor;
        private readonly List<ICADObject> objects = new List<ICADObject>();
        private readonly ObservableCollection<ICADLayer> layers = new ObservableCollection<ICADLayer>();

        // The undo and redo stacks; commands executed between StackBegin and StackEnd gather in
        // stackgroup and go onto the undo stack as one entry.
        private readonly List<ICADCommand> undos = new List<ICADCommand>();
        private readonly List<ICADCommand> redos = new List<ICADCommand>();
        private CADCommandGroup stackgroup;
        private int stackdepth;

        /// <summary>
        /// Copies taken by Cut and Copy, shared by every drawing, so Paste can put them into
        /// another one.
        /// </summary>
        private static List<ICADObject> clipboard = new List<ICADObject>();

        #region Properties

        public string Filename
        {
            get { return filename; }
            set { filename = value; IvProp(nameof(Filename)); }
        }

        public IEnumerable<ICADObject> Objects => objects;

        public IEnumerable<ICADLayer> Layers => layers;

        /// <summary>
        /// The layer the editor shows. New objects without a layer of this drawing are put on it.
        /// </summary>
        public ICADLayer LayerOnEditor
        {
            get { return layeroneditor; }
            set { layeroneditor = value; IvProp(nameof(LayerOnEditor)); }
        }

        public ICADArgument Argument
        {
            get { return argument; }
            set { argument = value; IvProp(nameof(Argument)); }
        }

        public bool IsModified
        {
            get { return ismodified; }
            set { if (ismodified == value) return; ismodified = value; IvProp(nameof(IsModified)); }
        }

        /// <summary>
        /// An independent drawing stands alone in the main tab and cannot be closed from it.
        /// </summary>
        public bool Independent
        {
            get { return independent; }
            set { independent = value; IvProp(nameof(Independent)); }
        }

        #endregion
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        public event NotifyCollectionChangedEventHandler ObjectsChanged;

        public event NotifyCollectionChangedEventHandler LayersChanged;

        public event CADAttachLayerEventHandler LayerAttached;

        public event EventHandler ViewportInvalidated;

        private void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public void IvViewport()
        {
            ViewportInvalidated?.Invoke(this, EventArgs.Empty);
        }

        #endregion
        #region Load and save

        /// <summary>
        /// Replaces the drawing with what the reader holds. The layers become those of the read
        /// objects (by index), or the one default layer when they carry none; the undo stack is
        /// emptied and the drawing counts as unmodified.
        /// </summary>
        public void Load(ICADReader reader)
        {
            var read = new List<ICADObject>();
            for (var obj = reader.Read(); obj != null; obj = reader.Read())
                read.Add(obj);
            // The reader clears its own element list when it is disposed, so a copy is kept.
            dxfelems = reader is DxfReader dxf ? new List<DxfElement>(dxf.elems) : null;
            StackReset();
            ClearObjects();
            layers.Clear();
            foreach (var layer in read.Select(_obj => _obj.Layer).Where(_layer => _layer != null).Distinct().OrderBy(_layer => _layer.Index))
                layers.Add(layer);
            if (layers.Count == 0)
                layers.Add(new CADLayer { Name = "1", Index = 1 });
            AddObjects(read);
            IsModified = false;
        }

        /// <summary>
        /// Writes every object, then ends the writer with this drawing.
        /// </summary>
        public void Save(ICADWriter writer)
        {
            foreach (var obj in objects)
                writer.Write(obj);
            writer.WriteEnd(this);
        }

        #endregion
        #region Objects

        public bool Contains(ICADObject obj)
        {
            return objects.Contains(obj);
        }

        /// <summary>
        /// An object whose layer is not one of this drawing's goes onto the layer being edited
        /// (the first layer when no editor shows one of them).
        /// </summary>
        public void AddObject(ICADObject obj)
        {
            if (obj == null || objects.Contains(obj)) return;
            if (obj.Layer == null || !layers.Contains(obj.Layer))
                obj.Layer = layers.Contains(layeroneditor) ? layeroneditor : layers.FirstOrDefault();
            objects.Add(obj);
            IsModified = true;
            ObjectsChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, obj, objects.Count - 1));
        }

        public void RemoveObject(ICADObject obj)
        {
            int index = objects.IndexOf(obj);
            if (index < 0) return;
            objects.RemoveAt(index);
            IsModified = true;
            ObjectsChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, obj, index));
        }

        public void AddObjects(IEnumerable<ICADObject> objs)
        {
            foreach (var obj in objs.ToList())
                AddObject(obj);
        }

        public void RemoveObjects(IEnumerable<ICADObject> objs)
        {
            foreach (var obj in objs.ToList())
                RemoveObject(obj);
        }

        public void ClearObjects()
        {
            objects.Clear();
            IsModified = true;
            ObjectsChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public ICADObjectBuilder GetObjectBuilder()
        {
            return new CADObjectBuilder();
        }

        /// <summary>
        /// Routes every object of the drawing, the sorter choosing where to start.
        /// </summary>
        public ICADRoute AutoSort()
        {
            using (var sorter = new CADRouteAutoSorter(new CADRouteSortCtxAuto()))
            {
                return sorter.Create(this);
            }
        }

        #endregion
        #region Layers

        public void AddLayer(ICADLayer layer)
        {
            if (layer == null || layers.Contains(layer)) return;
            layers.Add(layer);
            IsModified = true;
        }

        /// <summary>
        /// The objects of a removed layer move onto the first layer that stays.
        /// </summary>
        public void RemoveLayers(IEnumerable<ICADLayer> removed)
        {
            var list = removed.ToList();
            var kept = layers.FirstOrDefault(_layer => !list.Contains(_layer));
            foreach (var obj in objects.Where(_obj => list.Contains(_obj.Layer)).ToList())
                AttachLayer(obj, kept);
            foreach (var layer in list)
                layers.Remove(layer);
            IsModified = true;
        }

        public void AttachLayer(ICADObject obj, ICADLayer layer)
        {
            var old = obj.Layer;
            if (old == layer) return;
            obj.Layer = layer;
            IsModified = true;
            LayerAttached?.Invoke(this, new CADAttachLayerEventArgs(obj, old, layer));
        }

        #endregion
        #region Stack

        public void StackReset()
        {
            undos.Clear();
            redos.Clear();
            stackgroup = null;
            stackdepth = 0;
        }

        public void StackBegin()
        {
            if (stackdepth++ == 0)
                stackgroup = new CADCommandGroup(this);
        }

        /// <summary>
        /// Closes the outermost StackBegin: what ran since goes onto the undo stack as one entry.
        /// </summary>
        public void StackEnd()
        {
            if (stackdepth == 0 || --stackdepth > 0) return;
            var group = stackgroup;
            stackgroup = null;
            if (group.Items.Count > 0)
                undos.Add(group);
        }

        /// <summary>
        /// Joins the last count entries of the undo stack into one.
        /// </summary>
        public void StackCombine(int count)
        {
            count = Math.Min(count, undos.Count);
            if (count < 2) return;
            var group = new CADCommandGroup(this);
            foreach (var cmd in undos.GetRange(undos.Count - count, count))
                group.Items.Add(cmd);
            undos.RemoveRange(undos.Count - count, count);
            undos.Add(group);
        }

        public void StackUndo(int time)
        {
            for (int i = 0; i < time && undos.Count > 0; i++)
            {
                var cmd = undos[undos.Count - 1];
                undos.RemoveAt(undos.Count - 1);
                cmd.Undo();
                redos.Add(cmd);
                IsModified = true;
            }
        }

        public void StackRedo(int time)
        {
            for (int i = 0; i < time && redos.Count > 0; i++)
            {
                var cmd = redos[redos.Count - 1];
                redos.RemoveAt(redos.Count - 1);
                cmd.Redo();
                undos.Add(cmd);
                IsModified = true;
            }
        }

        public void StackRedoClear()
        {
            redos.Clear();
        }

        /// <summary>
        /// Runs the command and puts it on the undo stack (into the open group between StackBegin
        /// and StackEnd); a new command drops what could be redone.
        /// </summary>
        public void StackExecute(ICADCommand cmd)
        {
            cmd.Redo();
            if (stackgroup != null)
                stackgroup.Items.Add(cmd);
            else
                undos.Add(cmd);
            redos.Clear();
            IsModified = true;
        }

        public void StackAddObject(ICADObject obj)
        {
            StackExecute(new CADAddObject(this, obj));
        }

        public void StackRemoveObject(ICADObject obj)
        {
            StackExecute(new CADRemoveObject(this, obj));
        }

        public void StackAddObjects(IEnumerable<ICADObject> objs)
        {
            var cmd = new CADAddObjectList(this);
            foreach (var obj in objs)
                cmd.Items.Add(obj);
            StackExecute(cmd);
        }

        public void StackRemoveObjects(IEnumerable<ICADObject> objs)
        {
            var cmd = new CADRemoveObjectList(this);
            foreach (var obj in objs)
                cmd.Items.Add(obj);
            StackExecute(cmd);
        }

        public void StackAttachLayer(ICADObject obj, ICADLayer layer)
        {
            StackExecute(new CADAttachLayer(this, obj, layer));
        }

        /// <summary>
        /// Commits an edit previewed through the group's matrix: the drawing's own objects in the
        /// group move. An array (ICADTransformFromOne) holds one matrix per copy: the first moves
        /// the objects, each further one adds moved copies of them.
        /// </summary>
        public void StackTransform(ICADTransformGroup trangroup)
        {
            var group = new CADCommandGroup(this);
            var moved = new HashSet<ICADObject>();
            var copies = new CADAddObjectList(this);
            if (trangroup is ICADTransformFromOne array)
                foreach (var m in array.Transforms)
                    TransformPart(trangroup.Items, m, group, moved, copies);
            else
                TransformPart(trangroup.Items, trangroup.Transform, group, moved, copies);
            StackTransformEnd(group, copies);
        }

        /// <summary>
        /// Each group of the collection moves its items by its own matrix; items that are not in
        /// the drawing (the clones the array steps make) are added, moved.
        /// </summary>
        public void StackTransform(ICADTransformGroupCollection trancolle)
        {
            var group = new CADCommandGroup(this);
            var moved = new HashSet<ICADObject>();
            var copies = new CADAddObjectList(this);
            for (int i = 0; i < trancolle.Count; i++)
                TransformPart(trancolle[i].Items, trancolle[i].Transform, group, moved, copies);
            StackTransformEnd(group, copies);
        }

        /// <summary>
        /// Adds moved copies of the group's items and keeps the originals (a mirror that keeps
        /// them).
        /// </summary>
        public void StackTransformDump(ICADTransformGroup trangroup)
        {
            var copies = new CADAddObjectList(this);
            foreach (var item in trangroup.Items)
            {
                var copy = item.Clone();
                CADTransformObjects.Apply(copy, trangroup.Transform);
                copies.Items.Add(copy);
            }
            StackExecute(copies);
        }

        /// <summary>
        /// The items that stand in the drawing (themselves or through their sequence) and were not
        /// moved yet move in place; any other item gives a moved copy. Copies are cloned here,
        /// before anything has moved.
        /// </summary>
        private void TransformPart(IEnumerable<ICADObject> items, MatrixF m, CADCommandGroup group, HashSet<ICADObject> moved, CADAddObjectList copies)
        {
            var inplace = new List<ICADObject>();
            foreach (var item in items)
            {
                if (TopOf(item) != null && moved.Add(item))
                {
                    inplace.Add(item);
                }
                else
                {
                    var copy = item.Clone();
                    CADTransformObjects.Apply(copy, m);
                    copies.Items.Add(copy);
                }
            }
            if (inplace.Count > 0)
                group.Items.Add(new CADTransformObjects(this, inplace, m));
        }

        private void StackTransformEnd(CADCommandGroup group, CADAddObjectList copies)
        {
            if (copies.Items.Count > 0)
                group.Items.Add(copies);
            if (group.Items.Count > 0)
                StackExecute(group);
        }

        /// <summary>
        /// The drawing's object that holds obj: obj itself, or the sequence it belongs to; null
        /// when it is not in the drawing.
        /// </summary>
        private ICADObject TopOf(ICADObject obj)
        {
            while (obj != null && !objects.Contains(obj))
                obj = obj.Sequence;
            return obj;
        }

        #endregion
        #region Commands

        /// <summary>
        /// The editor's Undo, Redo, Delete (Remove), Cut, Copy and Paste: the stack, the active
        /// editor's selection of this drawing, and the copies Cut and Copy keep.
        /// </summary>
        public bool CanExecute(IMCommand cmd)
        {
            switch (cmd?.E)
            {
                case Enum_MUICommand.Undo:
                    return undos.Count > 0;
                case Enum_MUICommand.Redo:
                    return redos.Count > 0;
                case Enum_MUICommand.Cut:
                case Enum_MUICommand.Copy:
                case Enum_MUICommand.Remove:
                    return GetSelect()?.Count > 0;
                case Enum_MUICommand.Paste:
                    return clipboard.Count > 0;
            }
            return false;
        }

        public void Execute(IMCommand cmd)
        {
            switch (cmd?.E)
            {
                case Enum_MUICommand.Undo:
                    StackUndo(1);
                    break;
                case Enum_MUICommand.Redo:
                    StackRedo(1);
                    break;
                case Enum_MUICommand.Copy:
                    clipboard = GetSelected().Select(_obj => _obj.Clone()).ToList();
                    break;
                case Enum_MUICommand.Cut:
                    clipboard = GetSelected().Select(_obj => _obj.Clone()).ToList();
                    RemoveSelected();
                    break;
                case Enum_MUICommand.Remove:
                    RemoveSelected();
                    break;
                case Enum_MUICommand.Paste:
                    // Each paste adds fresh copies, put on the layer being edited.
                    var pasted = clipboard.Select(_obj => _obj.Clone()).ToList();
                    foreach (var obj in pasted)
                        obj.Layer = null;
                    StackAddObjects(pasted);
                    break;
            }
        }

        /// <summary>
        /// The selection of the active editor when it shows this drawing.
        /// </summary>
        private ICADSelect GetSelect()
        {
            var editor = App.CADEditor.ActivedItem;
            return editor?.Core == this ? editor.Select : null;
        }

        /// <summary>
        /// The drawing's objects that the selection holds (a selected item of a sequence stands
        /// for its sequence).
        /// </summary>
        private List<ICADObject> GetSelected()
        {
            var list = new List<ICADObject>();
            var select = GetSelect();
            for (int i = 0; i < (select?.Count ?? 0); i++)
            {
                var obj = TopOf(select[i]);
                if (obj != null && !list.Contains(obj))
                    list.Add(obj);
            }
            return list;
        }

        private void RemoveSelected()
        {
            var list = GetSelected();
            GetSelect()?.Clear();
            if (list.Count > 0)
                StackRemoveObjects(list);
        }

        #endregion
    }
}
