/*
 * A vertical line part (VLINE). Its routing also accepts its own cell for both up and down
 * movement, beyond what FbdUnit.CanRoute allows. Unlike the horizontal line, it adds no rule for a
 * neighbouring cell.
 */
using System.Windows.Controls;
using Draverio.Common.Collection;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Mains;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Ladders;

namespace Draverio.Core.Programs.FBDs.FbdUnits {
	/// <summary>
	/// FBD縦線クラス。FBD回路内の、入出力整列線を表すクラスです。
	/// </summary>
	public class FbdV : FbdUnit {
		public FbdV() : base(null, FbdUnitType.VLINE) {
		}
		public FbdV(FbdNet _parent) : base(_parent, FbdUnitType.VLINE) {
		}

		public override bool CanRoute(int _x, int _y, Enum_FbdDirection _dir) {
			if (_x == this.X && _y == this.Y && _dir == Enum_FbdDirection.Down) {
				return true;
			} else if (_x == this.X && _y == this.Y && _dir == Enum_FbdDirection.Up) {
				return true;
			} else {
				return base.CanRoute(_x, _y, _dir);
			}
		}
	}
}
