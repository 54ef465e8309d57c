/*
 * Packs several source buffers end to end into one GLData buffer and records each one as a part
 * with an offset and a length. Adding copies a source after the current end. Inserting and
 * removing go through Move, which changes Count, slides the data tail with CopySelf and shifts the
 * offsets of the parts after the affected block. Parts stay in the list in data order, and a part
 * must still be in the list when Move runs for it.
 */
using Draverio.Common.Collection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Draverio.GL
{
    public class GLCombinedData<T> : GLData<T>, INotifyPropertyChanging, INotifyPropertyChanged
    {
        public int PartsCount { get { return parts.Count(); } }
        public IEnumerable<GLCombinedDataPart<T>> GetParts() { return parts; }

        /// <summary>
        /// Raises PropertyChanging before the base count update and PropertyChanged after it.
        /// </summary>
        protected override void _SetCount(int value)
        {
            IvProp0("Count");
            base._SetCount(value);
            IvProp1("Count");
        }

        /// <summary>
        /// Disposes and forgets the parts only; Count and the combined data are left as they are.
        /// </summary>
        public void ClearParts()
        {
            parts.Dispose();
            parts.Clear();
        }

        public GLCombinedDataPart<T> AddPart(IGLData<T> origin)
        {
            var addition = new GLCombinedDataPart<T>(this, Count, origin.Count);
            (this as IGLData<T>).CopyFrom(Count, origin, 0, origin.Count);
            parts.Add(addition);
            return addition;
        }
        public IList<GLCombinedDataPart<T>> AddPartRange(IEnumerable<IGLData<T>> origins)
        {
            var adds = new List<GLCombinedDataPart<T>>();
            foreach(var origin in origins)
            {
                // Count is read again on each pass, so each part starts wherever Count stands
                // after the previous copy.
                var addition = new GLCombinedDataPart<T>(this, Count, origin.Count);
                (this as IGLData<T>).CopyFrom(Count, origin, 0, origin.Count);
                adds.Add(addition);
                parts.Add(addition);
            }
            return adds;
        }

        /// <summary>
        /// A negative index returns null, and an index past the end appends. Example: with parts
        /// A(0,3) and B(3,2) and a 4-element origin at index 1, the new part gets offset 3, B moves
        /// to offset 7 and Count becomes 9.
        /// </summary>
        public GLCombinedDataPart<T> InsertPart(IGLData<T> origin, int index)
        {
            if(index < 0)
            {
                return null;
            }
            if(index >= parts.Count())
            {
                return AddPart(origin);
            }
            var addition = new GLCombinedDataPart<T>(this, parts[index].DataOffset, origin.Count);
            parts.Insert(index, addition);
            // The part is inserted before Move runs, so Move finds it and shifts only the parts
            // behind it.
            Move(addition, 1, 0, addition.Count);
            (this as IGLData<T>).CopyFrom(addition.DataOffset, origin, 0, origin.Count);
            return addition;
        }
        public IList<GLCombinedDataPart<T>> InsertPartRange(IEnumerable<IGLData<T>> origins, int index)
        {
            if (index < 0)
            {
                return null;
            }
            if(index >= parts.Count())
            {
                return AddPartRange(origins);
            }
            var adds = new List<GLCombinedDataPart<T>>();
            int count = 0;
            // Offsets are laid out one after another from the old part's offset. Origins is
            // enumerated twice, so it must yield the same items both times.
            foreach(var origin in origins)
            {
                var addition = new GLCombinedDataPart<T>(this, parts[index].DataOffset + count, origin.Count);
                adds.Add(addition);
                count += origin.Count;
            }
            // With no origins, nothing is changed and an empty list is returned.
            if(adds.Count() == 0)
            {
                return adds;
            }
            parts.InsertRange(index, adds);
            // Opens one gap of the total length at the first new offset, then shifts the parts
            // after the whole new block.
            Move(adds[0], adds.Count(), 0, count);
            count = 0;
            foreach(var origin in origins)
            {
                (this as IGLData<T>).CopyFrom(adds[0].DataOffset + count, origin, 0, origin.Count);
                count += origin.Count;
            }
            return adds;
        }

        public void RemovePart(GLCombinedDataPart<T> part)
        {
            // The data is closed up while the part is still listed, so the later offsets shift;
            // the part is removed afterwards.
            Move(part, 1, part.Count, 0);
            parts.Remove(part);
        }
        public void RemovePartRange(GLCombinedDataPart<T> partfirst, int partcount)
        {
            // Sums the lengths of up to partcount parts, starting at partfirst. If partfirst is
            // not found, nothing is changed.
            int count = 0;
            int first = -1;
            for (int i = 0; i < parts.Count(); i++)
            {
                if (parts[i] == partfirst)
                {
                    first = i;
                }
                if (first >= 0)
                {
                    if (i >= first + partcount)
                    {
                        break;
                    }
                    count += parts[i].Count;
                }
            }
            if (first < 0)
            {
                return;
            }
            Move(partfirst, partcount, count, 0);
            parts.RemoveRange(first, partcount);
        }

        /// <summary>
        /// _senderoccupied is the number of listed parts, starting at _sender, whose offsets stay
        /// fixed. The parts after them move by _newcount - _oldcount.
        /// </summary>
        internal void Move(GLCombinedDataPart<T> _sender, int _senderoccupied, int _oldcount, int _newcount)
        {
            if(_newcount == _oldcount)
            {
                return;
            }
            if(_newcount > _oldcount)
            {
                // Count is raised before the copy so that the destination fits. The tail length
                // equals the old Count minus the offset minus _oldcount.
                Count += _newcount - _oldcount;
                (this as IGLData<T>).CopySelf(
                    _sender.DataOffset + _oldcount,
                    Count - _newcount - _sender.DataOffset, 
                    _sender.DataOffset + _newcount);
            }
            else
            {
                (this as IGLData<T>).CopySelf(
                    _sender.DataOffset + _oldcount,
                    Count - (_sender.DataOffset + _oldcount),
                    _sender.DataOffset + _newcount);
                // Count is lowered only after the copy, so the tail is still in range while it is
                // read.
                Count += _newcount - _oldcount;
            }
            // Parts before _sender keep their offsets, because the shift starts only once _sender
            // has been found.
            int first = -1;
            for (int i = 0; i < parts.Count(); i++)
            {
                if(parts[i] == _sender)
                {
                    first = i;
                }
                if(first >= 0)
                {
                    if(i < first || i >= first + _senderoccupied)
                    {
                        parts[i].DataOffset += _newcount - _oldcount;
                    }
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp0(string propname) { PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propname)); }
        protected void IvProp1(string propname) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname)); }

        protected List<GLCombinedDataPart<T>> parts = new List<GLCombinedDataPart<T>>();
    }
}
