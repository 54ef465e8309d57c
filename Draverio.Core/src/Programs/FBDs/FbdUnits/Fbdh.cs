/*
 * A horizontal line part (HLINE). On top of the base routing rules it accepts two routes: entering
 * its own cell heading left, and arriving from the cell directly to its left heading right. Every
 * other request falls back to FbdUnit.CanRoute.
 */
using Draverio.Common.Collection;
using Draverio.Common.Mains;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Values;

namespace Draverio.Core.Programs.FBDs.FbdUnits {
	/// <summary>
	/// FBD横線クラス。FBD回路内の、入出力整列線を表すクラスです。
	/// </summary>
	public class FbdH : FbdUnit {
		public FbdH() : base(null, FbdUnitType.HLINE) {
		}
		public FbdH(FbdNet _parent) : base(_parent, FbdUnitType.HLINE) {
		}

		public override bool CanRoute(int _x, int _y, Enum_FbdDirection _dir) {
			if (_x == this.X && _y == this.Y && _dir == Enum_FbdDirection.Left) {
				return true;
			} else if (_x == this.X - 1 && _y == this.Y && _dir == Enum_FbdDirection.Right) {
				return true;
			} else {
				return base.CanRoute(_x, _y, _dir);
			}
		}

	}
}
