/*
 * Holds one editable integer parameter together with where it sits in a packed value block
 * (Offset, BitStart, BitCount) and how an editor shows it (EditStyle, TextList). Data, Float and
 * Text are three views of the same 32-bit field. For that reason every write goes through _SetData
 * or _SetFloat, and both raise change notifications for all three names. Subclasses fill the
 * protected fields in their constructors and may override Name, Address and the clamp bounds.
 */
using Draverio.Common.Params;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Params
{
    public class PulseArg : IPulseArg, System.ComponentModel.INotifyPropertyChanged
    {
        protected Enum_PulseArgEditStyle editstyle;
        protected int offset;
        protected int bitstart;
        protected int bitcount;
        protected int data;
        protected IList<string> textlist;

        public Enum_PulseArgEditStyle EditStyle
        {
            get
            {
                return editstyle;
            }
        }
        public int Offset
        {
            get
            {
                return offset;
            }
        }
        public int BitStart
        {
            get
            {
                return bitstart;
            }
        }
        public int BitCount
        {
            get
            {
                return bitcount;
            }
        }
        public int Data
        {
            get
            {
                return data;
            }
            set
            {
                _SetData(value);
            }
        }
        /// <summary>
        /// Reinterprets the stored int's bits as a float instead of converting the number, so a
        /// Data of 1065353216 reads as 1.0f.
        /// </summary>
        public unsafe float Float
        {
            get
            {
                fixed (int* p = &data)
                {
                    return *(float*)p;
                }
            }
            set
            {
                _SetFloat(value);
            }
        }
        public IList<string> TextList
        {
            get
            {
                return textlist;
            }
        }

        public virtual string Name
        {
            get
            {
                return string.Empty;
            }
        }
        public virtual string Address
        {
            get
            {
                return string.Empty;
            }
        }
        public string Text
        {
            get
            {
                // Data doubles as an index into TextList; a negative or too-large index, or a null
                // list, yields an empty string rather than throwing.
                if (data < 0 || data >= (TextList?.Count ?? 0))
                {
                    return string.Empty;
                }
                return TextList[data];
            }
        }

        /// <summary>
        /// The default bounds span the whole int range, so the clamp in _SetData leaves every value
        /// unchanged unless a subclass narrows them.
        /// </summary>
        public virtual int Mininum
        {
            get
            {
                return int.MinValue;
            }
        }
        public virtual int Maxinum
        {
            get
            {
                return int.MaxValue;
            }
        }

        protected void _SetData(int value)
        {
            // Clamps into [Mininum, Maxinum]; for example, with bounds 0..100 a value of 150 is
            // stored as 100.
            value = Math.Max(value, Mininum);
            value = Math.Min(value, Maxinum);
            data = value;
            IvProp("Data");
            IvProp("Float");
            IvProp("Text");
        }
        protected unsafe void _SetFloat(float value)
        {
            // Writes the float's raw bits into data; this path does not pass through the
            // Mininum/Maxinum clamp.
            fixed (int* p = &data)
            {
                *(float*)p = value;
            }
            IvProp("Data");
            IvProp("Float");
            IvProp("Text");
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
}
