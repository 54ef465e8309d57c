using Draverio.Common;
using Draverio.Common.MotionControls.PowerOffs;
using Draverio.Common.Programs.Values;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Draverio.Core.MotionControls.PowerOffs
{
    /// <summary>
    /// Retained ranges of a project, kept sorted; every change raises CollectionChanged.
    /// </summary>
    public class PowerOffCollection : IPowerOffCollection, System.IDisposable
    {
        private ProjectMC parent;
        private List<PowerOff> items = new List<PowerOff>();

        public PowerOffCollection(ProjectMC _parent)
        {
            parent = _parent;
        }

        public void Dispose()
        {
            Clear();
            parent = null;
        }

        public ProjectMC Parent { get { return parent; } }
        IProjectMC IPowerOffCollection.Parent { get { return Parent; } }

        public int Count { get { return items.Count; } }

        public IPowerOff this[int id] { get { return items[id]; } }

        public int IndexOf(PowerOff item)
        {
            return items.IndexOf(item);
        }

        public void Add(IValBaseType bas, int start, int count)
        {
            var item = new PowerOff(this, bas, start, count);
            // Inserted after every item that orders before or with it, so the list stays sorted.
            int index = items.Count(x => x.CompareTo(item) <= 0);
            items.Insert(index, item);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (object)item, index));
        }

        public void RemoveRange(int start, int count)
        {
            var removed = items.GetRange(start, count);
            items.RemoveRange(start, count);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed, start));
            removed.ForEach(x => x.Dispose());
        }

        public void Clear()
        {
            var removed = items.ToList();
            items.Clear();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            removed.ForEach(x => x.Dispose());
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
