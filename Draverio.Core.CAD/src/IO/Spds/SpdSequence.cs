/*
 * Serializable list of nested shape records, which SpdWriter builds from a sequence holding more
 * than just lines; an entry is null where an item couldn't be converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.CAD.IO.Spds
{
    /// <summary>
    /// 形状序列
    /// </summary>
    [Serializable]
    public struct SpdSequence : ISpdShapeInfo
    {
        private List<ISpdShapeInfo> _infos;

        public SpdSequence(IEnumerable<ISpdShapeInfo> __infos)
        {
            _infos = __infos.ToList();
        }

        public SpdShapeType Type { get { return SpdShapeType.Sequence; } }

        public IList<ISpdShapeInfo> Infos { get { return _infos; } }
    }
}
