/*
 * Keeps one shared ESCType for each value of Enum_ESCType, built once when the class is first
 * used, and hands them out through Get.
 */
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.MotionControls.Parser.ESI.ESC;

namespace Draverio.Core.MotionControls.Parser.ESI.ESC
{
    /// <summary>
    /// ESCの種類。種類ごとにひとつのオブジェクトを共有します。
    /// </summary>
    public class ESCType : IESCType
    {
        /// <summary>
        /// Distinct drops repeats that enum members sharing a number produce in GetValues; without
        /// it ToDictionary would throw on the duplicate key.
        /// </summary>
        private static readonly Dictionary<Enum_ESCType, ESCType> List =
            System.Enum.GetValues(typeof(Enum_ESCType)).Cast<Enum_ESCType>().Distinct()
                  .ToDictionary(e => e, e => new ESCType(e));

        /// <summary>種類のオブジェクトを取得します。</summary>
        public static ESCType Get(Enum_ESCType _e)
        {
            // A number cast to Enum_ESCType that names no member throws KeyNotFoundException.
            return List[_e];
        }

        private Enum_ESCType e;

        private ESCType(Enum_ESCType _e)
        {
            e = _e;
        }

        public Enum_ESCType E { get { return e; } }
    }
}
