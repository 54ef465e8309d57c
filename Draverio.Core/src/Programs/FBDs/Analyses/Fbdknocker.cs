/*
 * Holds one hit-test result for a placed FBD part: a judgement value and the X and Y grid
 * coordinates that were hit. The constructor sets all three, and the properties only read them.
 */
using Draverio.Common.Programs.FBDs;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Ladders.LadExs;

namespace Draverio.Core.Programs.FBDs.Analyses {
	/// <summary>
	/// FBD叩き情報クラス。FBD回路内の配置済み部品に対する、叩きの判定情報を表すクラスです。
	/// </summary>
	public class FbdKnocker : IFbdKnocker {

		/// <summary>
		/// The Rigid default never survives, because the only constructor always overwrites it.
		/// </summary>
		Enum_IFbdKnocker e = Enum_IFbdKnocker.Rigid;
		int x = 0;
		int y = 0;

		public FbdKnocker(Enum_IFbdKnocker _e, int _x, int _y) {
			e = _e;
			x = _x;
			y = _y;
		}

		/// <summary>
		/// 叩き判定値.
		/// </summary>
		public Enum_IFbdKnocker E {
			get {
				return e;
			}
		}

		/// <summary>
		/// 叩いた位置の座標.
		/// </summary>
		public int X {
			get {
				return x;
			}
		}

		/// <summary>
		/// 叩いた位置の座標.
		/// </summary>
		public int Y {
			get {
				return y;
			}
		}

	}
}
