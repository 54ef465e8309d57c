/*
 * A vertical line unit, always built with the VLINE type and the v3 system flag off.
 */
namespace Draverio.Core.Programs.Ladders.LadUnits {
    [System.Serializable]
    public class LadV : LadUnit {
        public LadV() : base(null, LadUnitType.VLINE, false) { }
        public LadV(LadNet _parent) : base(_parent, LadUnitType.VLINE, false) { }
    }
}
