using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Comm.Datas;

namespace Draverio.Comm.Datas
{
    /// <summary>
    /// A kind of download data: its slot in CommProjectData and the code the download and upload
    /// packets announce it with. The controller's code table is not in this code: each kind's code
    /// is its number, and its upload code 0x80 plus that number, kept apart from the result codes
    /// (RC_*) that share byte 5 of an upload reply; a controller must use the same ones.
    /// </summary>
    public class CommProjectDataType : ICommProjectDataType
    {
        private readonly Enum_ICommProjectDataType e;
        private int maxinumcapacity;

        public CommProjectDataType(Enum_ICommProjectDataType _e)
        {
            this.e = _e;
        }

        public Enum_ICommProjectDataType E { get { return this.e; } }

        public byte HandleCode { get { return (byte)this.e; } }

        public byte HandleCodeUpload { get { return (byte)(0x80 | (int)this.e); } }

        public int MaxinumCapacity { get { return this.maxinumcapacity; } set { this.maxinumcapacity = value; } }

        /// <summary>
        /// One entry for each kind, in the order of their numbers.
        /// </summary>
        public static readonly List<CommProjectDataType> List = Enum.GetValues(typeof(Enum_ICommProjectDataType))
            .Cast<Enum_ICommProjectDataType>().Distinct().OrderBy(_e => (int)_e).Select(_e => new CommProjectDataType(_e)).ToList();

        public static CommProjectDataType Get(Enum_ICommProjectDataType e)
        {
            return List.FirstOrDefault(_type => _type.E == e);
        }
    }
}
