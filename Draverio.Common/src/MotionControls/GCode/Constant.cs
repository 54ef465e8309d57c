/*
 * Shared G-code constants: 25.4 millimetres per inch for unit conversion, and a fixed speed value.
 */
namespace Draverio.Common.MotionControls.GCode {
	public class Constant {
		
		public const double Inch_MM = 25.4;

		public const double Speed = 5000;

	}
}
