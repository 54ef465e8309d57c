/*
 * A horizontal line unit, always built with the HLINE type and the v3 system flag off.
 */
namespace Draverio.Core.Programs.Ladders.LadUnits {
    [System.Serializable]
    public class LadH : LadUnit {
        public LadH() : base(null, LadUnitType.HLINE, false) { }
        public LadH(LadNet _parent) : base(_parent, LadUnitType.HLINE, false) { }
    }
}
