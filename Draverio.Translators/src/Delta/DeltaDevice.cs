/*
 * Builds a static catalog of Delta controller models and the address areas each model exposes.
 * Per-family tables list data register ranges, timer ranges with a trailing per-family value of
 * 100, 10 or 1, counter ranges, and named system addresses. The public List pairs each model name
 * with one table of each kind. Models share the same list objects, so editing a table changes
 * every model that uses it. VFD is the one entry that passes null for timers and counters. List
 * must stay below the tables, because static initializers in a file run in textual order and would
 * otherwise read null references.
 */
using Draverio.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Translators.Delta {
	/// <summary>
	/// 型号列表
	/// </summary>
	public partial class DeltaDevice {
		#region 区域信息

		/// <summary>
		/// VFD区域
		/// </summary>
		private static readonly List<DeltaRange> R_VFD_List = new List<DeltaRange>() {
			new DeltaRange("VFD", "N0", "驱动器", 0, 1023, UInt16.MinValue, UInt16.MaxValue),
		};

		/// <summary>
		/// EX ES SS区域
		/// </summary>
		private static readonly List<DeltaRange> R_EX_ES_SS_List = new List<DeltaRange>() {
			new DeltaRange("DS", "D", "数据", 0, 1999, UInt16.MinValue, UInt16.MaxValue),
			new DeltaRange("DS", "D", "数据", 9900, 9999, UInt16.MinValue, UInt16.MaxValue),
		};

		/// <summary>
		/// SA SX SC SA2 SX2区域
		/// </summary>
		private static readonly List<DeltaRange> R_SA_SX_SC_List = new List<DeltaRange>() {
			new DeltaRange("DS", "D", "数据", 0, 7999, UInt16.MinValue, UInt16.MaxValue),
			new DeltaRange("DS", "D", "数据", 9000, 9999, UInt16.MinValue, UInt16.MaxValue),
		};

		/// <summary>
		/// EH2 SV区域
		/// </summary>
		private static readonly List<DeltaRange> R_EH2_SV_List = new List<DeltaRange>() {
			new DeltaRange("DS", "D", "数据", 0, 10999, UInt16.MinValue, UInt16.MaxValue),
		};

		/// <summary>
		/// EH3 SV2区域
		/// </summary>
		private static readonly List<DeltaRange> R_EH3_SV2_List = new List<DeltaRange>() {
			new DeltaRange("DS", "D", "数据", 0, 65535, UInt16.MinValue, UInt16.MaxValue),
		};

		/// <summary>
		/// ES2 EX2区域
		/// </summary>
		private static readonly List<DeltaRange> R_ES2_EX2_List = new List<DeltaRange>() {
			new DeltaRange("DS", "D", "数据", 0, 29999, UInt16.MinValue, UInt16.MaxValue),
		};

		/// <summary>
		/// SS2区域
		/// </summary>
		private static readonly List<DeltaRange> R_SS2_List = new List<DeltaRange>() {
			new DeltaRange("DS", "D", "数据", 0, 9999, UInt16.MinValue, UInt16.MaxValue),
		};

		/// <summary>
		/// SA2 SX2区域
		/// </summary>
		private static readonly List<DeltaRange> R_SA2_SX2_List = new List<DeltaRange>() {
			new DeltaRange("DS", "D", "数据", 0, 11999, UInt16.MinValue, UInt16.MaxValue),
		};

		/// <summary>
		/// SE区域
		/// </summary>
		private static readonly List<DeltaRange> R_SE_List = new List<DeltaRange>() {
			new DeltaRange("DS", "D", "数据", 0, 12999, UInt16.MinValue, UInt16.MaxValue),
		};

		#endregion

		#region 定时器信息

		/// <summary>
		/// EX ES SS区域
		/// </summary>
		private static readonly List<DeltaTimerRange> T_EX_ES_SS_List = new List<DeltaTimerRange>() {
			new DeltaTimerRange("TN", "T", "定时器", 0, 255, UInt16.MinValue, UInt16.MaxValue, 100),
		};

		/// <summary>
		/// SA SX SC区域
		/// </summary>
		private static readonly List<DeltaTimerRange> T_SA_SX_SC_List = new List<DeltaTimerRange>() {
			new DeltaTimerRange("TN", "T", "定时器", 0, 511, UInt16.MinValue, UInt16.MaxValue, 10),
		};

		/// <summary>
		/// EH2 SV区域
		/// </summary>
		private static readonly List<DeltaTimerRange> T_EH2_SV_List = new List<DeltaTimerRange>() {
			new DeltaTimerRange("TN", "T", "定时器", 0, 511, UInt16.MinValue, UInt16.MaxValue, 10),
		};

		/// <summary>
		/// EH3 SV2区域
		/// </summary>
		private static readonly List<DeltaTimerRange> T_EH3_SV2_List = new List<DeltaTimerRange>() {
			new DeltaTimerRange("TN", "T", "定时器", 0, 2047, UInt16.MinValue, UInt16.MaxValue, 10),
		};

		/// <summary>
		/// ES2 EX2区域
		/// </summary>
		private static readonly List<DeltaTimerRange> T_ES2_EX2_List = new List<DeltaTimerRange>() {
			new DeltaTimerRange("TN", "T", "定时器", 0, 255, UInt16.MinValue, UInt16.MaxValue, 10),
		};

		/// <summary>
		/// SS2区域
		/// </summary>
		private static readonly List<DeltaTimerRange> T_SS2_List = new List<DeltaTimerRange>() {
			new DeltaTimerRange("TN", "T", "定时器", 0, 255, UInt16.MinValue, UInt16.MaxValue, 1),
		};

		/// <summary>
		/// SA2 SX2区域
		/// </summary>
		private static readonly List<DeltaTimerRange> T_SA2_SX2_List = new List<DeltaTimerRange>() {
			new DeltaTimerRange("TN", "T", "定时器", 0, 255, UInt16.MinValue, UInt16.MaxValue, 1),
		};

		/// <summary>
		/// SE区域
		/// </summary>
		private static readonly List<DeltaTimerRange> T_SE_List = new List<DeltaTimerRange>() {
			new DeltaTimerRange("TN", "T", "定时器", 0, 2047, UInt16.MinValue, UInt16.MaxValue, 1) {
				// The SE timer range is the one entry here that carries a Tag, set through an
				// object initializer after construction. The text starts with a {说明} marker and is
				// divided into notes by '|'. It says TN 0~255 are low-speed timers, and C251~C255
				// are special high-speed ones that otherwise work the same. With the TMR
				// instruction, T0 times in 100 ms, T1 in 10 ms and T206~T255 in 1 ms. Two of the
				// joined pieces end in a space before the next '|', so splitting on '|' leaves
				// that space at the end of those segments.
				Tag = "{说明}|TN范围：0~255低速定时器|C251~C255为特殊高速定时器|其它功能与低速定时器相同 " +
				"|TMR指令定时器编号T0用来做100毫秒定时器|T1用来做10毫秒定时器 " +
				"|TMR指令定时器编号T206~T255用来做1毫秒定时器"
			},
		};

		#endregion

		#region 计数器信息

		/// <summary>
		/// EX ES SS区域
		/// </summary>
		private static readonly List<DeltaCounterRange> C_EX_ES_SS_List = new List<DeltaCounterRange>() {
			new DeltaCounterRange("CN", "C", "计数器", 0, 255, UInt16.MinValue, UInt16.MaxValue, 0),
		};

		/// <summary>
		/// SA SX SC区域
		/// </summary>
		private static readonly List<DeltaCounterRange> C_SA_SX_SC_List = new List<DeltaCounterRange>() {
			new DeltaCounterRange("CN", "C", "计数器", 0, 511, UInt16.MinValue, UInt16.MaxValue, 0),
		};

		/// <summary>
		/// EH2 SV区域
		/// </summary>
		private static readonly List<DeltaCounterRange> C_EH2_SV_List = new List<DeltaCounterRange>() {
			new DeltaCounterRange("CN", "C", "计数器", 0, 510, UInt16.MinValue, UInt16.MaxValue, 0),
		};

		/// <summary>
		/// EH3 SV2区域
		/// </summary>
		private static readonly List<DeltaCounterRange> C_EH3_SV2_List = new List<DeltaCounterRange>() {
			new DeltaCounterRange("CN", "C", "计数器", 0, 1023, UInt16.MinValue, UInt16.MaxValue, 0),
		};

		/// <summary>
		/// ES2 EX2区域
		/// </summary>
		private static readonly List<DeltaCounterRange> C_ES2_EX2_List = new List<DeltaCounterRange>() {
			new DeltaCounterRange("CN", "C", "计数器", 0, 199, UInt16.MinValue, UInt16.MaxValue, 0),
		};

		/// <summary>
		/// SS2区域
		/// </summary>
		private static readonly List<DeltaCounterRange> C_SS2_List = new List<DeltaCounterRange>() {
			new DeltaCounterRange("CN", "C", "计数器", 0, 255, UInt16.MinValue, UInt16.MaxValue, 0),
		};

		/// <summary>
		/// SA2 SX2区域
		/// </summary>
		private static readonly List<DeltaCounterRange> C_SA2_SX2_List = new List<DeltaCounterRange>() {
			new DeltaCounterRange("CN", "C", "计数器", 0, 255, UInt16.MinValue, UInt16.MaxValue, 0),
		};

		/// <summary>
		/// SE区域
		/// </summary>
		private static readonly List<DeltaCounterRange> C_SE_List = new List<DeltaCounterRange>() {
			new DeltaCounterRange("CN", "C", "计数器", 0, 1023, UInt16.MinValue, UInt16.MaxValue, 0),
		};

		#endregion

		#region 系统变量列表

		/// <summary>
		/// VFD
		/// </summary>
		private static readonly List<DeltaSystemElement> S_VFD_List = new List<DeltaSystemElement>() {
			new DeltaSystemElement("N0目的频率地址",8500),
			new DeltaSystemElement("驱动器状态地址",8502),
			new DeltaSystemElement("驱动器故障地址",8503),
			new DeltaSystemElement("PID返回值地址",8504),
			new DeltaSystemElement("输出功率地址",8505),
			new DeltaSystemElement("输出电压地址",8506),
			new DeltaSystemElement("DC总线电压地址",8507),
			new DeltaSystemElement("输出电流地址",8508),
			new DeltaSystemElement("驱动器的回复速度地址",8509),
			new DeltaSystemElement("输出值地址",8510),
			new DeltaSystemElement("实际频率除1地址",8511),
			new DeltaSystemElement("实际频率除10地址",8512),
			new DeltaSystemElement("实际频率除100地址",8513),
			new DeltaSystemElement("PID偏差值地址",8514),
			new DeltaSystemElement("PID目标值地址",8515),
			new DeltaSystemElement("PID输出频率地址",8518),
		};

		/// <summary>
		/// DVP
		/// </summary>
		private static readonly List<DeltaSystemElement> S_DVP_List = new List<DeltaSystemElement>() {
			new DeltaSystemElement("输入状态低",0) { Weight=1, },
			new DeltaSystemElement("输入状态高",16) { Weight=1, },
			new DeltaSystemElement("输出状态低",8) { Weight=1, },
			new DeltaSystemElement("输出状态高",24) { Weight=1, },
			new DeltaSystemElement("CPU错误代码",8) { },
			new DeltaSystemElement("库存日期(年)",16) { },
			new DeltaSystemElement("库存日期(月)",17) { },
			new DeltaSystemElement("库存日期(日)",18) { },
			new DeltaSystemElement("库存日期(时)",19) { },			
			new DeltaSystemElement("库存日期(分)",20) { },			
			new DeltaSystemElement("库存日期(秒)",21) { },
			new DeltaSystemElement("程序内存存储器容量",50) { },
			new DeltaSystemElement("内存量(步)",51) { },
			new DeltaSystemElement("SFC程序存储器容量",60) { },
			new DeltaSystemElement("内存量",61) { },
			new DeltaSystemElement("扫描周期(ms)",116) { },
			new DeltaSystemElement("功能扩展卡扩展地址",1250) { },
			new DeltaSystemElement("功能扩展卡扩展地址",1251) { },
		};

		#endregion

		/// <summary>
		/// 标准列表
		/// </summary>
		public static readonly List<DeltaDevice> List = new List<DeltaDevice>() {
			new DeltaDevice("VFD", R_VFD_List, S_VFD_List, null, null),

			new DeltaDevice("DVP16ES/16EX", R_EX_ES_SS_List, S_DVP_List, T_EX_ES_SS_List, C_EX_ES_SS_List),
			new DeltaDevice("DVP32ES/32EX", R_EX_ES_SS_List, S_DVP_List, T_EX_ES_SS_List, C_EX_ES_SS_List),
			new DeltaDevice("DVP32ES2/32EX2", R_ES2_EX2_List, S_DVP_List, T_ES2_EX2_List, C_ES2_EX2_List),
			new DeltaDevice("DVP60ES/60EX", R_EX_ES_SS_List, S_DVP_List, T_EX_ES_SS_List, C_EX_ES_SS_List),
			new DeltaDevice("DVP64EH", R_EH2_SV_List, S_DVP_List, T_EH2_SV_List, C_EH2_SV_List),
			new DeltaDevice("DVP80ES/80EX", R_EX_ES_SS_List, S_DVP_List, T_EX_ES_SS_List, C_EX_ES_SS_List),
			new DeltaDevice("DVP80EH0", R_EH2_SV_List, S_DVP_List, T_EH2_SV_List, C_EH2_SV_List),
			new DeltaDevice("DVP128EH0", R_EH2_SV_List, S_DVP_List, T_EH2_SV_List, C_EH2_SV_List),
			new DeltaDevice("DVP128EH21", R_EH3_SV2_List, S_DVP_List, T_EH3_SV2_List, C_EH3_SV2_List),
			new DeltaDevice("DVP320EH0", R_EH2_SV_List, S_DVP_List, T_EH2_SV_List, C_EH2_SV_List),
			new DeltaDevice("DVP20SX/SX2", R_SA_SX_SC_List, S_DVP_List, T_SA_SX_SC_List, C_SA_SX_SC_List),
			new DeltaDevice("DVP28SV", R_EH2_SV_List, S_DVP_List, T_EH2_SV_List, C_EH2_SV_List),
			new DeltaDevice("DVP28SV2", R_EH3_SV2_List, S_DVP_List, T_EH3_SV2_List, C_EH3_SV2_List),
			new DeltaDevice("DVP28SX/SX2", R_SA_SX_SC_List, S_DVP_List, T_SA_SX_SC_List, C_SA_SX_SC_List),
			new DeltaDevice("DVP32SA/SA2/SX/SX2", R_SA_SX_SC_List, S_DVP_List, T_SA_SX_SC_List, C_SA_SX_SC_List),
			new DeltaDevice("DVP12SA2/SX2/SC", new List<DeltaRange>(R_SA_SX_SC_List.Take(1)), S_DVP_List, T_SA2_SX2_List, C_SA2_SX2_List),
			new DeltaDevice("DVP14SS2", new List<DeltaRange>() { R_SA_SX_SC_List.Last() }, S_DVP_List, T_SS2_List, C_SS2_List),
			new DeltaDevice("DVP14SS", new List<DeltaRange>() { R_SA_SX_SC_List.Last() }, S_DVP_List, T_SS2_List, C_SS2_List),
			new DeltaDevice("DVP48SA2", R_SA2_SX2_List, S_DVP_List, T_SA2_SX2_List, C_SA2_SX2_List),
			new DeltaDevice("DVP22SE", R_SE_List, S_DVP_List, T_SE_List, C_SE_List),
			new DeltaDevice("DVP24SE", R_SE_List, S_DVP_List, T_SE_List, C_SE_List),
			new DeltaDevice("DVP32SE", R_SE_List, S_DVP_List, T_SE_List, C_SE_List),
			new DeltaDevice("DVP40SE", R_SE_List, S_DVP_List, T_SE_List, C_SE_List),
			new DeltaDevice("DVP56SE", R_SE_List, S_DVP_List, T_SE_List, C_SE_List),

		};

		/// <summary>
		/// 名称
		/// </summary>
		private string name;

		/// <summary>
		/// 数据区域列表
		/// </summary>
		private List<DeltaRange> ranges;

		/// <summary>
		/// 系统变量
		/// </summary>
		private Dictionary<string, DeltaSystemElement> systemelements;

		/// <summary>
		/// 定时器
		/// </summary>
		private List<DeltaTimerRange> timerranges;

		/// <summary>
		/// 计数器
		/// </summary>
		private List<DeltaCounterRange> counterranges;


	}

}
