using Draverio.Common;
using Draverio.Common.MotionControls.LadderAxis;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;

namespace Draverio.Core.MotionControls.LadderAxis
{
    /// <summary>
    /// Axes of a project; every change raises CollectionChanged (the project tree follows it).
    /// Saved with the project (ProjectMC.Save).
    /// </summary>
    [Serializable]
    public class LadderAxisCollection : ILadderAxisCollection, IDisposable, ISerializable
    {
        private ProjectMC parent;
        private List<LadderAxis> items = new List<LadderAxis>();
        private SerializationInfo _info;

        public LadderAxisCollection(ProjectMC _parent)
        {
            parent = _parent;
        }

        public void Dispose()
        {
            var removed = items.ToList();
            items.Clear();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            removed.ForEach(x => x.Dispose());
            parent = null;
        }

        public ProjectMC Parent { get { return parent; } set { parent = value; } }
        IProjectMC ILadderAxisCollection.Parent { get { return Parent; } }

        public int Count { get { return items.Count; } }

        public ILadderAxis this[int id] { get { return items[id]; } }

        /// <summary>
        /// Adds an axis with the lowest ID no axis holds and a name made from it.
        /// </summary>
        public ILadderAxis Create()
        {
            int id = 0;
            while (items.Any(x => x.ID == id)) id++;
            var axis = new LadderAxis(this, id);
            items.Add(axis);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, axis, items.Count - 1));
            return axis;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Axes", items, typeof(List<LadderAxis>));
        }

        protected LadderAxisCollection(SerializationInfo info, StreamingContext context)
        {
            _info = info;
        }

        /// <summary>
        /// Call once Parent is set: takes the axes back, each linked to this collection before its
        /// own OnDeserialized. Clearing _info makes repeat calls do nothing.
        /// </summary>
        public void OnDeserialized()
        {
            if (_info == null) return;
            items = (List<LadderAxis>)_info.GetValue("Axes", typeof(List<LadderAxis>));
            foreach (var axis in items)
            {
                axis.Parent = this;
                axis.OnDeserialized();
            }
            _info = null;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
