/*
 * Value describing what a port is mapped to: a supported category with up to two optional indexes
 * and an optional flag. Two instances are equal when all four parts are equal, and the hash
 * combines the same four parts. Distinct objects with the same parts therefore compare and hash
 * alike. NULL is the shared instance meaning no map.
 */
using Draverio.Common.MotionControls.Hardwares;

namespace Draverio.Core.MotionControls.Hardwares
{
    /// <summary>
    /// ポートがマップしているI/O：カテゴリと、その中の番号（Index1、Index2）。
    /// 同じ値を持つものは等しく、NULLはマップなしを表します。
    /// </summary>
    [System.Serializable()]
    public class IOMapped : IIOMapped
    {
        /// <summary>マップなし。</summary>
        public static readonly IOMapped NULL = new IOMapped(SupportedCategory.Get(Enum_SupportedCategory.NULL), null);

        private SupportedCategory category;
        private int? index1;
        private int? index2;
        private bool? flag;

        public IOMapped(SupportedCategory _category, int? _index1, int? _index2 = null)
        {
            category = _category;
            index1 = _index1;
            index2 = _index2;
        }

        /// <summary>実際のI/Oを占めるマップ（マップなし以外）は、ひとつのポートしか持てません。</summary>
        public bool IsUnique
        {
            // False only for the NULL and NoMapping categories; any other category counts as
            // occupying a real I/O.
            get { return category.E != Enum_SupportedCategory.NULL && category.E != Enum_SupportedCategory.NoMapping; }
        }

        public SupportedCategory Category { get { return category; } }
        ISupportedCategory IIOMapped.Category { get { return category; } }

        public int? Index1 { get { return index1; } }

        public int? Index2 { get { return index2; } }

        public bool? Flag { get { return flag; } }

        public static bool operator ==(IOMapped v1, IOMapped v2)
        {
            // The same reference, including both null, is equal; exactly one null side is not
            // equal. The category is compared with its own == operator.
            if (ReferenceEquals(v1, v2)) return true;
            if (ReferenceEquals(v1, null) || ReferenceEquals(v2, null)) return false;
            return v1.category == v2.category && v1.index1 == v2.index1
                && v1.index2 == v2.index2 && v1.flag == v2.flag;
        }
        public static bool operator !=(IOMapped v1, IOMapped v2)
        {
            return !(v1 == v2);
        }

        public override bool Equals(object obj)
        {
            return this == obj as IOMapped;
        }
        public override int GetHashCode()
        {
            return System.HashCode.Combine(category, index1, index2, flag);
        }
    }
}
