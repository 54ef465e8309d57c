using Draverio.Common;
using Draverio.Common.MotionControls.LadderAxis;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Draverio.Core.MotionControls.LadderAxis
{
    /// <summary>
    /// Axes of a project; every change raises CollectionChanged (the project tree follows it).
    /// </summary>
    public class LadderAxisCollection : ILadderAxisCollection, IDisposable
    {
        private ProjectMC parent;
        private List<LadderAxis> items = new List<LadderAxis>();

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

        public ProjectMC Parent { get { return parent; } }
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
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (object)axis, items.Count - 1));
            return axis;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
