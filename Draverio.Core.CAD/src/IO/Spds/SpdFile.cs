/*
 * The root object saved in a spd file: a list of shape records and the format version written with
 * it. SpdReader walks it by index through GetInfo until a null comes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.CAD.IO.Spds
{
    /// <summary>
    /// 矢量图层文件格式
    /// </summary>
    [Serializable]
    public struct SpdFile
    {
        //非序列化，避免误操作

        [NonSerialized]
        internal static Common.Version CurrentVersion = new Common.Version(1, 0, 0);

        //序列化部分

        private List<ISpdShapeInfo> _infos;

        private Common.Version _version;

        public SpdFile(IEnumerable<ISpdShapeInfo> infos)
        {
            // The list is copied, so later changes to the caller's sequence don't reach the file.
            _infos = infos.ToList();
            _version = CurrentVersion;
        }

        public IEnumerable<ISpdShapeInfo> Infos { get { return _infos; } }

        public Common.Version Version { get { return _version; } }


        public ISpdShapeInfo GetInfo(int id)
        {
            // A default SpdFile, such as one left by a failed read, has no list and gives null; so
            // does an index outside 0..Count-1, such as 3 when there are three records.
            if (_infos == null)
                return null;
            if (id < 0)
                return null;
            if (id >= _infos.Count())
                return null;
            return _infos[id];
        }

        public void Clear()
        {
            _infos?.Clear();
        }

        public void Add(ISpdShapeInfo _info)
        {
            _infos?.Add(_info);
        }

    }
}
