/*
 * Converts flag strings to enums. Access and Category use a case-insensitive enum name lookup,
 * which throws for an unknown name, and PDO mapping is matched by hand.
 */
namespace Draverio.Common.MotionControls.Parser.ESI.Base {
	using System;

	public static class FlagHelper {
		public static Access_Flag ParseAccess(string flag) {
			return (Access_Flag)Enum.Parse(typeof(Access_Flag), flag, true);
		}

		public static Category_Flag ParseCategory(string flag) {
			return (Category_Flag)Enum.Parse(typeof(Category_Flag), flag, true);
		}

		/// <summary>
		/// Case is ignored. "rt" and "tr" give TR, and any other string also gives TR.
		/// </summary>
		public static PdoMapping_Flag ParsePdoMap(string flag) {
			switch (flag.ToLower()) {
				case "r":
					return PdoMapping_Flag.R;
				case "t":
					return PdoMapping_Flag.T;
				case "tr":
				case "rt":
					return PdoMapping_Flag.TR;
				default:
					return PdoMapping_Flag.TR;
			}
		}
	}
}
