using System;
using System.ComponentModel;
using Draverio.Common.Maths.Geometries;
using Draverio.GL.Spirits;
using Draverio.GL.Spirits._3D;

namespace Draverio.GL.Shapes
{
    /// <summary>
    /// A set of vertices for one drawing call: Data holds Dimension floats a vertex, IndicsData
    /// the vertex numbers when UsedIndicsData is set, and GL_DrawCode how GL joins them. A spirit
    /// that takes the set swaps Data for its part of the spirit's shared buffer and sets
    /// IndexStart, so the indices written through LocalIndexToGlobal count in that buffer.
    /// Updating and Updated go around every rebuild. GLPoints.GL_LINES and the other GL values are
    /// the draw codes.
    /// </summary>
    public abstract class GLPoints : GLFunc, INotifyPropertyChanged, IDisposable
    {
        protected IGLData<float> data = new GLData<float>();
        protected IGLData<uint> indicsdata = new GLData<uint>();
        protected uint gl_drawcode = GL_LINES;
        protected int dimension = 2;
        protected bool is_frozen;

        public IGLData<float> Data { get => data; set => data = value; }

        public IGLData<uint> IndicsData { get => indicsdata; set => indicsdata = value; }

        public IGLData<float> NormalData { get; set; } = new GLData<float>();

        public IGLData<float> TexData { get; set; } = new GLData<float>();

        public IGLData<uint> NormalIndicsData { get; set; } = new GLData<uint>();

        public IGLData<uint> TexIndicsData { get; set; } = new GLData<uint>();

        /// <summary>
        /// The hit-test code of each vertex.
        /// </summary>
        public IGLData<uint> IdenData { get; set; } = new GLData<uint>();

        public IGLData<bool> MouseOveredData { get; set; } = new GLData<bool>();

        public int IndexStart { get; set; }

        public int NormalIndexStart { get; set; }

        public int TexIndexStart { get; set; }

        public bool UsedIndicsData { get; set; }

        public bool UsedTexture { get; set; }

        /// <summary>
        /// Hit tests see the set as single vertices whatever its draw code.
        /// </summary>
        public bool HitTestPointOnly { get; set; }

        /// <summary>
        /// The spirit draws this set with the XOR logic operation.
        /// </summary>
        public bool GL_XOR_Used { get; set; }

        public GLVAOVBOSpirit Spirit { get; set; }

        public GLSpirit3D Spirit3D { get; set; }

        public int IndexOfSpirit { get; set; } = -1;

        public object Tag { get; set; }

        /// <summary>
        /// 2 or 3 floats a vertex.
        /// </summary>
        public int Dimension { get => dimension; set { dimension = value; IvProp(nameof(Dimension)); UpdateData(); } }

        public uint GL_DrawCode { get => gl_drawcode; set => _Set_GL_DrawCode(value); }

        protected virtual void _Set_GL_DrawCode(uint value)
        {
            gl_drawcode = value;
            IvProp(nameof(GL_DrawCode));
        }

        /// <summary>
        /// While frozen, UpdateData leaves the data as it is; unfreezing rebuilds once.
        /// </summary>
        public bool IsFrozen
        {
            get => is_frozen;
            set
            {
                if (is_frozen == value) return;
                is_frozen = value;
                IvProp(nameof(IsFrozen));
                if (!is_frozen) UpdateData();
            }
        }

        /// <summary>
        /// Whether the set can rebuild its own data from its parameters.
        /// </summary>
        public virtual bool CanUpdateData() => false;

        /// <summary>
        /// Rebuilds the data; here it only tells the listeners that the data changed.
        /// </summary>
        public virtual void UpdateData()
        {
            if (is_frozen) return;
            IvUpdating();
            IvUpdated();
        }

        public abstract GLPoints Clone();

        /// <summary>
        /// Takes the settings of another set, not its data.
        /// </summary>
        public virtual void Load(GLPoints that)
        {
            gl_drawcode = that.gl_drawcode;
            dimension = that.dimension;
            UsedIndicsData = that.UsedIndicsData;
            HitTestPointOnly = that.HitTestPointOnly;
            GL_XOR_Used = that.GL_XOR_Used;
        }

        protected void WriteData(ref int k, PointF p)
        {
            data[k++] = p.X;
            data[k++] = p.Y;
        }

        protected void WriteData(ref int k, Point3F p)
        {
            data[k++] = p.X;
            data[k++] = p.Y;
            data[k++] = p.Z;
        }

        /// <summary>
        /// A vertex number of this set as a number in the buffer its data lies in.
        /// </summary>
        protected uint LocalIndexToGlobal(uint index) => (uint)(IndexStart + index);

        /// <summary>
        /// Lets go of the listeners and the spirit that held the set.
        /// </summary>
        public virtual void Dispose()
        {
            PropertyChanged = null;
            Updating = null;
            Updated = null;
            Spirit = null;
            Spirit3D = null;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler Updating;
        public event EventHandler Updated;

        protected void IvProp(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        protected void IvUpdating() => Updating?.Invoke(this, EventArgs.Empty);

        protected void IvUpdated() => Updated?.Invoke(this, EventArgs.Empty);
    }
}
