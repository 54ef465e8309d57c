/*
 * Records the result of one run-time data hand-off from a placed FBD part: the direction the value
 * was sent, the X and Y coordinates it was sent from, and whether it was accepted. A constructor
 * sets every value once, and the properties only read them afterwards.
 */
using Draverio.Common.Mains;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.FBDs;
using Draverio.Core.Programs;
using Draverio.Core.Programs.FBDs.FbdUnits;
using Draverio.Core.Programs.Ladders.LadExs;

namespace Draverio.Core.Programs.FBDs.Analyses {
	/// <summary>
	/// FBDシュータークラス。実行時のFBD回路内の配置済み部品における、
	/// データ受渡の結果を表すクラスです。
	/// </summary>
	public class FbdShooter : IFbdShooter {

		bool isaccepted = true;
		Enum_FbdDirection direction = Enum_FbdDirection.Up;
		int x = 0; int y = 0;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public FbdShooter(Enum_FbdDirection _direction, int _x, int _y) {
			// The three-argument form always records the hand-off as accepted. Only the
			// four-argument form can record a rejection.
			isaccepted = true;
			direction = _direction;
			x = _x;
			y = _y;
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public FbdShooter(Enum_FbdDirection _direction, int _x, int _y, bool _isaccepted) {
			isaccepted = _isaccepted;
			direction = _direction;
			x = _x;
			y = _y;
		}

		/// <summary>
		/// 受け入れられた値かどうか.
		/// </summary>
		public bool IsAccepted {
			get {
				return isaccepted;
			}
		}

		/// <summary>
		/// 送出方向.
		/// </summary>
		public Enum_FbdDirection Direction {
			get {
				return direction;
			}
		}

		/// <summary>
		/// 送出座標.
		/// </summary>
		public int X {
			get {
				return x;
			}
		}

		/// <summary>
		/// 送出座標.
		/// </summary>
		public int Y {
			get {
				return y;
			}
		}
	}
}
