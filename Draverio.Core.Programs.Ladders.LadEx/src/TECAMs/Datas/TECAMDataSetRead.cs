/*
 * Implements ILadExRead for one area of a TECAMDataSet: the parameter area or the data area,
 * chosen by E. Store gives the WORD store at that area's D base address, with offset 0. Data gives
 * a byte buffer sized to the data set's current read size. Read hands that buffer to the data
 * set's matching ReadPara_KeyPoint or ReadData_KeyPoint method. The buffer is kept between calls
 * and replaced only when the required size changes.
 */
using System.Linq;

using Draverio.Common.Properties;
using static Draverio.Common.App;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Datas
{
    /// <summary>
    /// One read request for either the parameter block or the data block of the TECAMDataSet that
    /// made it (the LadEx dialog's copy, which its Yes keeps).
    /// </summary>
    public class TECAMDataSetRead : ILadExRead
    {
        /// <summary>
        /// Enum values other than Para and Data leave the buffer null.
        /// </summary>
        public TECAMDataSetRead(ILadUnit _parent, Enum_TECAMDataSetRead _e, TECAMDataSet _dataset)
        {
            this.parent = _parent;
            this.e = _e;
            this.dataset = _dataset;

            switch (this.e)
            {
                case Enum_TECAMDataSetRead.Para:
                    // The buffer is sized from the data set.
                    this.data = new byte[this.TECAMDataSet.GetReadParaSize_KeyPoint()];
                    break;
                case Enum_TECAMDataSetRead.Data:
                    this.data = new byte[this.TECAMDataSet.GetReadDataSize_KeyPoint()];
                    break;
            }
        }

        //field
        private ILadUnit parent;
        private Enum_TECAMDataSetRead e;
        /// <summary>
        /// Source of both the base addresses and the buffer sizes; both are read again on each
        /// access.
        /// </summary>
        private TECAMDataSet dataset;

        /// <summary>
        /// Reused across reads. Data replaces it when the data set's size for this area changes.
        /// </summary>
        private byte[] data;

        //property
        public ILadUnit Parent { get { return this.parent; } }
        public Enum_TECAMDataSetRead E { get { return this.e; } }

        public TECAMDataSet TECAMDataSet { get { return this.dataset; } }

        public IValStore Store
        {
            get
            {
                // Picks the first registered WORD data type; if none exists, this is null and is
                // passed on as such.
                var sint = VS.GetDataTypes().FirstOrDefault(_dat => _dat.E == Enum_IValDataType.WORD);
                switch (this.e)
                {
                    case Enum_TECAMDataSetRead.Para:
                        return VS.GetStore("D" + this.TECAMDataSet.ParaAddr.ToString(), sint);
                    case Enum_TECAMDataSetRead.Data:
                        return VS.GetStore("D" + this.TECAMDataSet.DataAddr.ToString(), sint);
                    default:
                        return null;
                }
            }
        }
        /// <summary>
        /// Reads start exactly at the block's base address.
        /// </summary>
        public int StoreOffset { get { return 0; } }

        public byte[] Data
        {
            get
            {
                switch (this.e)
                {
                    case Enum_TECAMDataSetRead.Para:
                        // A size change, such as a different key point count, allocates a fresh
                        // zeroed buffer. The old contents are then dropped.
                        if (this.data == null || this.data.Length != this.TECAMDataSet.GetReadParaSize_KeyPoint())
                            this.data = new byte[this.TECAMDataSet.GetReadParaSize_KeyPoint()];
                        break;
                    case Enum_TECAMDataSetRead.Data:
                        if (this.data == null || this.data.Length != this.TECAMDataSet.GetReadDataSize_KeyPoint())
                            this.data = new byte[this.TECAMDataSet.GetReadDataSize_KeyPoint()];
                        break;
                }
                return this.data;
            }
        }

        //method
        public void Read()
        {
            // Read passes the field, not the Data property. The data set therefore receives
            // whatever buffer the constructor or the last Data access left. Other enum values do
            // nothing.
            switch (this.e)
            {
                case Enum_TECAMDataSetRead.Para:
                    this.TECAMDataSet.ReadPara_KeyPoint(this.data, this.data.Length);
                    break;
                case Enum_TECAMDataSetRead.Data:
                    this.TECAMDataSet.ReadData_KeyPoint(this.data, this.data.Length);
                    break;
            }
        }
    }
}
