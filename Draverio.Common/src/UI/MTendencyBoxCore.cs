/*
 * Stores an ordered sequence of X/Y points as an IList that is split internally into blocks of at
 * most 256 points, and interpolates a Y value for any X across them. Every list operation runs
 * inside a Futex, and some operations call other locked members while already inside it. Add and
 * Insert split an oversized block and report it through paired Changing/Changed events carrying
 * the block index. Clear and the creation of the first block report a Reset instead. The bounding
 * Dimension grows with each added or replaced point unless it is locked, and key points are
 * forwarded through KeyPointsChanged.
 */
using Draverio.Common.Threads;
using Draverio.Common.UI.Tendencies;
using Draverio.Extensions.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Draverio.Common.UI
{
    public class MTendencyBoxCore : IList<MTendencyPoint>, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Consecutive point blocks; a list-wide index is the sum of the counts of all earlier
        /// blocks plus the index inside its own block. Add and Insert split any block that grows
        /// past 256 points, but RemoveAt never merges blocks.
        /// </summary>
        private List<MTendencyBlock> blocks;

        private ObservableCollection<MTendencyKeyPoint> keypoints;

        /// <summary>
        /// Starts at (0, 0, 100, 100) and is extended by Append for each new or replaced point
        /// while IsDimensionLocked is false.
        /// </summary>
        private MTendencyRectangle dimension;

        private bool isdimensionlocked;

        private int pen;

        /// <summary>
        /// Guards blocks and dimension in the list members; Dispose sets it to null, after which
        /// those members do nothing or return a default.
        /// </summary>
        private Futex futex;

        public MTendencyBoxCore ()
        {
            this.futex = new Futex();

            this.blocks = new List<MTendencyBlock>();

            this.keypoints = new ObservableCollection<MTendencyKeyPoint>();

            this.pen = 0;

            this.dimension = new MTendencyRectangle(0, 0, 100, 100);

            this.isdimensionlocked = false;

            keypoints.CollectionChanged += OnKeyPointsCollectionChanged;
        }
        public void Dispose()
        {
            if (blocks != null)
            {
                foreach (MTendencyBlock blk in blocks)
                {
                    blk.Dispose();
                }
                blocks.Clear();
            }
            if (keypoints != null)
            {
                // Unsubscribing first means clearing the key points during disposal does not raise
                // KeyPointsChanged.
                keypoints.CollectionChanged -= OnKeyPointsCollectionChanged;
                keypoints.Clear();
            }
            futex?.Dispose();
            blocks = null;
            keypoints = null;
            futex = null;
        }

        internal IList<MTendencyBlock> Blocks { get { return blocks; } }

        public IList<MTendencyKeyPoint> KeyPoints { get { return keypoints; } }

        public MTendencyRectangle Dimension
        {
            get { return dimension; }
            set { dimension = value; IvProp("Dimension"); }
        }

        public bool IsDimensionLocked
        {
            get { return isdimensionlocked; }
            set { isdimensionlocked = value; IvProp("IsDimensionLocked"); }
        }

        public int Pen
        {
            get
            { return pen; }
            set
            { pen = value; IvProp("Pen"); }
        }

        /// <summary>
        /// Sums the block sizes without taking the futex.
        /// </summary>
        public int Count
        {
            get { return blocks.Select(blk => blk.Points.Count()).Sum(); }
        }

        public bool IsReadOnly { get { return false; } }

        /// <summary>
        /// Walks the blocks, subtracting each block's size. With blocks of 3 and 5 points, index 4
        /// skips the first block (4 becomes 1) and returns the second block's Points[1]. A negative
        /// or too-large index yields a default point (0, 0) instead of throwing.
        /// </summary>
        public MTendencyPoint this [int index]
        {
            get { return futex?.Invoke(() => {
                if (index < 0)
                    return default(MTendencyPoint);
                foreach (MTendencyBlock blk in blocks)
                {
                    if (index < blk.Points.Count)
                        return blk.Points[index];
                    index -= blk.Points.Count;
                }
                return default(MTendencyPoint);
            }) ?? default(MTendencyPoint); }
            set { futex?.Invoke(() => {
                if (index < 0)
                    return;
                bool tmp = false;
                if (!isdimensionlocked)
                {
                    // The rectangle is extended before the target block is searched for.
                    tmp = dimension.Append(value.X, value.Y);
                }
                foreach (MTendencyBlock blk in blocks)
                {
                    if (index < blk.Points.Count)
                    {
                        blk.Replace(index, value);
                        break;
                    }
                    index -= blk.Points.Count;
                }
                // PropertyChanged for Dimension is raised only when Append reports true.
                if (tmp) IvProp("Dimension");
            }); }
        }
        /// <summary>
        /// Converts a block-local hit to a list-wide index by adding the sizes of the earlier
        /// blocks, so the first match in list order is returned.
        /// </summary>
        public int IndexOf(MTendencyPoint item)
        {
            return futex?.Invoke(() =>
            {
                int i = 0;
                foreach (MTendencyBlock blk in blocks)
                {
                    int tmp = blk.Points.IndexOf(item);
                    if (tmp >= 0) return tmp + i;
                    i += blk.Points.Count();
                }
                return -1;
            }) ?? -1;
        }

        /// <summary>
        /// An index beyond the total count inserts nothing.
        /// </summary>
        public void Insert(int index, MTendencyPoint item)
        {
            futex?.Invoke(() =>
            {
                if (index < 0) return;
                // With no blocks, only index 0 is accepted, and it goes through Add so that the
                // first block is created with Reset events.
                if (blocks.Count() == 0)
                {
                    if (index == 0)
                        Add(item);
                    return;
                }
                bool tmpbool = false;
                for (int i = 0; i < blocks.Count(); ++i)
                {
                    MTendencyBlock blk = blocks[i];
                    // The test is > rather than >=, so an index equal to a block's size appends to
                    // that block. With blocks of 3 and 5 points, index 3 goes to the end of block
                    // 0, not the start of block 1.
                    if (index > blk.Points.Count())
                    {
                        index -= blk.Points.Count();
                        continue;
                    }
                    blk.Insert(index, item);
                    if (!isdimensionlocked)
                    {
                        tmpbool = dimension.Append(item.X, item.Y);
                    }
                    // Split happens only once the block holds more than 256 points.
                    if (blk.Points.Count() <= 256)
                        break;
                    IvPreSplit(i);
                    blocks.RemoveAt(i);
                    blocks.InsertRange(i, blk.Split());
                    // The IDs are renumbered over the whole list, because every block after the
                    // split point shifts position.
                    for (int j = 0; j < blocks.Count(); ++j)
                    {
                        blocks[j].ID = j;
                    }
                    IvSplit(i);
                    // The old block is disposed only after its Split results are in the list and
                    // Changed has fired.
                    blk.Dispose();
                    break;
                }
                if (tmpbool) IvProp("Dimension");
                return;
            });
        }

        /// <summary>
        /// Removal never shrinks Dimension or raises Changing/Changed, and a block emptied by it
        /// stays in the list.
        /// </summary>
        public void RemoveAt(int index)
        {
            futex?.Invoke(() =>
            {
                if (index < 0) return;
                for (int i = 0; i < blocks.Count(); ++i)
                {
                    MTendencyBlock blk = blocks[i];
                    if (index >= blk.Points.Count())
                    {
                        index -= blk.Points.Count();
                        continue;
                    }
                    blk.RemoveAt(index);
                    return;
                }
                return;
            });
        }

        public void Add(MTendencyPoint item)
        {
            futex?.Invoke(() =>
            {
                bool tmp = false;
                // The first point creates block 0, wrapped in Reset events, because there is no
                // existing block to report as split.
                if (blocks.Count() == 0)
                {
                    MTendencyBlock blk = new MTendencyBlock(this);
                    blk.ID = 0;
                    IvPreReset();
                    blocks.Add(blk);
                    blk.Add(item);
                    if (!isdimensionlocked)
                    {
                        tmp = dimension.Append(item.X, item.Y);
                    }
                    IvReset();
                }
                else
                {
                    MTendencyBlock blk = blocks.LastOrDefault();
                    blk.Add(item);
                    if (!isdimensionlocked)
                    {
                        tmp = dimension.Append(item.X, item.Y);
                    }
                    // Only the last block grows through Add, so only it can need splitting here.
                    if (blk.Points.Count() > 256)
                    {
                        IvPreSplit(blocks.Count() - 1);
                        blocks.RemoveAt(blocks.Count() - 1);
                        blocks.AddRange(blk.Split());
                        for (int i = 0; i < blocks.Count(); ++i)
                        {
                            blocks[i].ID = i;
                        }
                        // Changed reports the index second from the end, while Changing reported
                        // the index of the old last block.
                        IvSplit(blocks.Count() - 2);
                        blk.Dispose();
                    }
                }
                if (tmp) IvProp("Dimension");
                return;
            });
        }
        public void Clear()
        {
            futex?.Invoke(() =>
            {
                IvPreReset();
                foreach (MTendencyBlock blk in blocks)
                {
                    blk.Dispose();
                }
                blocks.Clear();
                // A locked Dimension survives Clear; otherwise it returns to the constructor's
                // default rectangle.
                if (!isdimensionlocked)
                {
                    this.dimension = new MTendencyRectangle(0, 0, 100, 100);
                }
                IvReset();
                return;
            });
        }
        public bool Contains(MTendencyPoint item)
        {
            return futex?.Invoke(() =>
            {
                // IndexOf takes the futex again while this call already holds it.
                if (IndexOf(item) < 0) return false;
                else return true;
            }) ?? false;
        }
        public void CopyTo(MTendencyPoint[] array, int arrayIndex)
        {
            futex?.Invoke(() =>
            {
                // Enumerates this list, which enters the futex again. Copying stops without error
                // once the array is full.
                foreach (MTendencyPoint item in this)
                {
                    if (arrayIndex >= array.Length) return;
                    array[arrayIndex++] = item;
                }
            });
        }

        public bool Remove(MTendencyPoint item)
        {
            return futex?.Invoke(() =>
            {
                int i = IndexOf(item);
                if (i < 0) return false;
                RemoveAt(i);
                return true;
            }) ?? false;
        }

        /// <summary>
        /// The lock is taken on the first MoveNext and released after the last point has been
        /// yielded, or when the enumerator is disposed before that.
        /// </summary>
        public IEnumerator<MTendencyPoint> GetEnumerator()
        {
            futex?.Enter();
            try
            {
                foreach (MTendencyBlock blk in blocks)
                {
                    foreach (MTendencyPoint point in blk.Points)
                    {
                        yield return point;
                    }
                }
            }
            finally
            {
                futex?.Leave();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Binary search over the blocks ordered by X. It returns a block whose X range contains x
        /// or, when x falls between blocks, the block to its left. With one block it returns 0 if x
        /// is inside, otherwise -1. With no blocks it returns -1, and after Dispose it returns 0.
        /// </summary>
        public int GetBlockIndexInside(double x)
        {
            return futex?.Invoke(() =>
            {
                if (blocks.Count() == 0)
                    return -1;
                int left = 0;
                int right = blocks.Count() - 1;
                // Narrows until left and right are adjacent or equal, then tests right and falls
                // back to left.
                while (right - left > 1)
                {
                    int mid = (left + right) >> 1;
                    MTendencyBlock blk = blocks[mid];
                    if (blk.Dimension.InsideX(x)) return mid;
                    if (x < blk.Dimension.X)
                        right = mid;
                    else
                        left = mid;
                }
                if (blocks[right].Dimension.InsideX(x)) return right;
                if (left < right)
                    return left;
                return right - 1;
            }) ?? 0;
        }

        public double GetY(double x)
        {
            if (futex == null)
                return double.NaN;
            return futex.Invoke(() =>
            {
                int index = GetBlockIndexInside(x);
                if (index < 0 || index >= blocks.Count())
                    return double.NaN;
                MTendencyBlock blk = blocks[index];
                // x may lie in the gap between the previous block's last point and this block's
                // first point, which neither block's own segments cover.
                if (blk.Prev != null)
                {
                    MTendencyPoint start = blk.Prev.Points.LastOrDefault();
                    MTendencyPoint end = blk.Points.FirstOrDefault();
                    if (start.X <= x && x <= end.X)
                    {
                        // Linear interpolation: for start (0, 0), end (10, 20) and x = 5, the
                        // result is 0 + 5/10 * 20 = 10.
                        return start.Y + (x - start.X) / (end.X - start.X) * (end.Y - start.Y);
                    }
                }
                if (blk.Next != null)
                {
                    MTendencyPoint start = blk.Points.LastOrDefault();
                    MTendencyPoint end = blk.Next.Points.FirstOrDefault();
                    if (start.X <= x && x <= end.X)
                    {
                        return start.Y + (x - start.X) / (end.X - start.X) * (end.Y - start.Y);
                    }
                }
                // Scans adjacent point pairs in order and uses the first segment whose X span
                // contains x. NaN means no segment covers it.
                for (int i = 0; i < blk.Points.Count() - 1; ++i)
                {
                    MTendencyPoint start = blk.Points[i];
                    MTendencyPoint end = blk.Points[i + 1];
                    if (start.X <= x && x <= end.X)
                    {
                        return start.Y + (x - start.X) / (end.X - start.X) * (end.Y - start.Y);
                    }
                }
                return double.NaN;
            });
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised before a block split or reset, with the kind of change and the block index, or -1
        /// for a reset.
        /// </summary>
        public event MTendencyCoreEventHandler Changing;

        /// <summary>
        /// Raised after the block list has changed, mirroring Changing.
        /// </summary>
        public event MTendencyCoreEventHandler Changed;

        /// <summary>
        /// Re-raises the key point collection's CollectionChanged events with this object as the
        /// sender.
        /// </summary>
        public event NotifyCollectionChangedEventHandler KeyPointsChanged;

        protected void IvProp(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        protected void IvPreReset()
        {
            Changing?.Invoke(this, new MTendencyCoreEventArgs(Enum_MTendencyCoreEvent.Reset, -1));
        }

        protected void IvPreSplit(int i)
        {
            Changing?.Invoke(this, new MTendencyCoreEventArgs(Enum_MTendencyCoreEvent.Split, i));
        }

        protected void IvReset()
        {
            Changed?.Invoke(this, new MTendencyCoreEventArgs(Enum_MTendencyCoreEvent.Reset, -1));
        }
        protected void IvSplit(int i)
        {
            Changed?.Invoke(this, new MTendencyCoreEventArgs(Enum_MTendencyCoreEvent.Split, i));
        }

        private void OnKeyPointsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            KeyPointsChanged?.Invoke(this, e);
        }
    }
}
