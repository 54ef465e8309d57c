/*
 * Holds an arrow's position, direction vector and size, raising PropertyChanged from every setter,
 * and packs those values into float arrays in two fixed layouts.
 */
using System.ComponentModel;
using System.Windows;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Spirits
{
    public class GLArrow : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts at -1 from the constructor and is only changed through the internal ID setter.
        /// </summary>
        private int id;
        private PointF p;
        private VectorF v;
        private SizeF size;
        public GLArrow(PointF _p, VectorF _v, SizeF _size)
        {
            id = -1;
            p = _p;
            v = _v;
            size = _size;
        }
        internal int ID
        {
            get => id;
            set
            {
                id = value;
                IvProp(nameof(ID));
            }
        }
        /// <summary>
        /// Unlike GLSpirit's setters, these raise PropertyChanged even when the new value equals
        /// the old one.
        /// </summary>
        public PointF P
        {
            get => p;
            set
            {
                p = value;
                IvProp(nameof(P));
            }
        }
        public VectorF V
        {
            get => v;
            set
            {
                v = value;
                IvProp(nameof(V));
            }
        }
        public SizeF Size
        {
            get => size;
            set
            {
                size = value;
                IvProp(nameof(Size));
            }
        }
        /// <summary>
        /// Writes two floats, X then Y, so data must have room up to index i + 1.
        /// </summary>
        internal void WriteData0(float[] data, int i)
        {
            data[i] = p.X;
            data[i + 1] = p.Y;
        }
        /// <summary>
        /// Writes four floats from i to i + 3: height before width, then the negated vector, so V =
        /// (1, 2) stores -1 and -2.
        /// </summary>
        internal void WriteData1(float[] data, int i)
        {
            data[i] = size.Height;
            data[i + 1] = size.Width;
            data[i + 2] = -v.X;
            data[i + 3] = -v.Y;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
