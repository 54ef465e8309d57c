/*
 * Mutable value type holding an integer grid position X and Y; assigning it copies both
 * coordinates.
 */
using static Draverio.Common.App;
using Draverio.Common.Programs.SFCs;

namespace Draverio.Core.Programs.SFCs
{
    // ISfcPointの構造体。
    public struct SfcPoint : ISfcPoint
    {
        // コンストラクタ。
        public SfcPoint(int _x, int _y)
        {
            X = _x;
            Y = _y;
        }

        public int X { get; set; }

        public int Y { get; set; }
    }
}
