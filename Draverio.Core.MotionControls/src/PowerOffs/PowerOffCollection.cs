/*
 * Keeps a project's retained ranges as PowerOff items in one list, ordered by base and then by
 * start, and raises CollectionChanged for each add, range removal and clear. Removed items are
 * disposed only after the event is raised, so handlers still see them linked to this collection.
 * PowerOff.ID is the item's position, which IndexOf reports. Loading keeps the SerializationInfo
 * and builds the items later in OnDeserialized.
 */
using Draverio.Common;
using Draverio.Common.MotionControls.PowerOffs;
using Draverio.Common.Programs.Values;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;

namespace Draverio.Core.MotionControls.PowerOffs
{
    /// <summary>
    /// Retained ranges of a project, kept sorted; every change raises CollectionChanged. Saved
    /// with the project (ProjectMC.Save).
    /// </summary>
    [System.Serializable]
    public class PowerOffCollection : IPowerOffCollection, System.IDisposable, ISerializable
    {
        private ProjectMC parent;
        private List<PowerOff> items = new List<PowerOff>();
        /// <summary>
        /// Set only by the deserializing constructor; it holds the saved list until OnDeserialized
        /// reads it.
        /// </summary>
        private SerializationInfo _info;

        public PowerOffCollection(ProjectMC _parent)
        {
            parent = _parent;
        }

        public void Dispose()
        {
            Clear();
            parent = null;
        }

        public ProjectMC Parent { get { return parent; } set { parent = value; } }
        IProjectMC IPowerOffCollection.Parent { get { return Parent; } }

        public int Count { get { return items.Count; } }

        public IPowerOff this[int id] { get { return items[id]; } }

        public int IndexOf(PowerOff item)
        {
            // Returns -1 for an item not in the list, which PowerOff.ID passes on.
            return items.IndexOf(item);
        }

        public void Add(IValBaseType bas, int start, int count)
        {
            var item = new PowerOff(this, bas, start, count);
            // Inserted after every item that orders before or with it, so the list stays sorted.
            int index = items.Count(x => x.CompareTo(item) <= 0);
            // Example: with the same base and starts 0, 10 and 20, a new start of 10 has two items
            // comparing at or below it, so it goes to index 2, after the equal one.
            items.Insert(index, item);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        public void RemoveRange(int start, int count)
        {
            // Copied before removal so the items can be reported and then disposed; List.GetRange
            // throws if the range goes outside the list.
            var removed = items.GetRange(start, count);
            items.RemoveRange(start, count);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed, start));
            removed.ForEach(x => x.Dispose());
        }

        public void Clear()
        {
            var removed = items.ToList();
            items.Clear();
            // Reset carries no items, so handlers must read the collection again.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            removed.ForEach(x => x.Dispose());
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Items", items, typeof(List<PowerOff>));
        }

        protected PowerOffCollection(SerializationInfo info, StreamingContext context)
        {
            _info = info;
        }

        /// <summary>
        /// Call once Parent is set: takes the ranges back, each linked to this collection before
        /// its own OnDeserialized. Clearing _info makes repeat calls do nothing.
        /// </summary>
        public void OnDeserialized()
        {
            if (_info == null) return;
            items = (List<PowerOff>)_info.GetValue("Items", typeof(List<PowerOff>));
            foreach (var item in items)
            {
                item.Parent = this;
                item.OnDeserialized();
            }
            _info = null;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
