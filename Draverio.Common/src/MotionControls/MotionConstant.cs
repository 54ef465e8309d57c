/*
 * Fixed offsets and sizes for the synchronized analog and digital output and input blocks, plus
 * name tables for pulse modes, joints and IO signals.
 */
namespace Draverio.Common.MotionControls {
	public class MotionConstant {
		public const int SYNC_AOUT_OFFSET = 410;
		public const int SYNC_AOUT_SIZE = 8;

		public const int SYNC_AINPUT_OFFSET = 940;
		public const int SYNC_AINPUT_SIZE = 8;

		/// <summary>
		/// Digital outputs start at 4 and span 64, so they end at 67, and the digital inputs begin
		/// right after at 68.
		/// </summary>
		public const int SYNC_DOUT_OFFSET = 4;
		public const int SYNC_DOUT_SIZE = 64;

		public const int SYNC_DINPUT_OFFSET = 68;
		public const int SYNC_DINPUT_SIZE = 64;

		public static readonly string[] PULSE_IN_MODE = new string[]{"null", "cwccw", "ab", "digital"};
		public static readonly string[] PULSE_OUT_MODE = new string[]{"digital", "cpdir", "cwccw", "ab"};

		/// <summary>
		/// Index 0 is "null", so joint n is at index n + 1.
		/// </summary>
		public static readonly string[] JOINTS = new string[]{"null", "J0", "J1", "J2", "J3", "J4", "J5", "J6", "J7", "J8"};

		public static readonly string[] Axis_List = new string[]{"elp", "eln", "org", "rdy", "alm", "sen", "rst"};

		/// <summary>
		/// Each *_List array pairs index by index with its *_XValue array, and each pair has equal
		/// lengths (5, 9 and 1), so a name and its counterpart share one index.
		/// </summary>
		public static readonly string[] Sys_List = new string[]{"estop", "probe", "flood", "coolant", "lube"};
		public static readonly string[] Sys_List_XValue = new string[]{"ESTOP", "PROBE", "COOLM", "COOLF", "LUBE"};

		public static readonly string[] Hand_List = new string[]{"axis0_cs", "axis1_cs", "axis2_cs", "axis3_cs", "axis4_cs", "axis5_cs", "x1_factor", "x10_factor", "x100_factor"};
		public static readonly string[] Hand_List_XValue = new string[]{"CS0", "CS1", "CS2", "CS3", "CS4", "CS5", "XF1", "XF10", "XF100"};

		public static readonly string[] Spindle_List = new string[]{"spindle_ctrl"};
		public static readonly string[] Spindle_List_XValue = new string[]{"SP"};

	}

}
