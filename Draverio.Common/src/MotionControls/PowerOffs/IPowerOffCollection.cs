/*
 * Observable list of IPowerOff entries owned by one IProjectMC; Add takes a base type, start and
 * count, the same data each IPowerOff carries.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;
using System.Collections.Specialized;

namespace Draverio.Common.MotionControls.PowerOffs
{
    public interface IPowerOffCollection : IQObserveList<IPowerOff>, INotifyCollectionChanged
    {
        IProjectMC Parent { get; }

        void Add(IValBaseType bas, int start, int count);

        void RemoveRange(int start, int count);

        void Clear();
    }
}
