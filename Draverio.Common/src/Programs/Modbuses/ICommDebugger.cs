/*
 * Declares the settings and state of a communication debugger bound to an IValSystem. It holds a
 * port chosen from ComList and a trigger mode and protocol, each chosen from its own list. It also
 * holds frame limits (MinimumLength, MaximumLength, DefinedFirstByte), a Modbus target (Station,
 * HandleCode, TargetAddress, TargetQuantity) and received packages in PackageList. Changes are
 * announced through INotifyPropertyChanged so a view can bind to them, and WriteParams stores the
 * current settings.
 */
using Enum_CommDebuggerProtocol = Draverio.Common.Programs.Modbuses.Enum_CommDebuggerProtocol;
using Enum_CommDebuggerTriggerMode = Draverio.Common.Programs.Modbuses.Enum_CommDebuggerTriggerMode;

using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection.Emit;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;

using Draverio.Common.Collection;
using Draverio.Common.UI;
using Draverio.Common.Comm;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Common.Programs.Modbuses
{
	public interface ICommDebugger
		: INotifyPropertyChanged, IMonitorViewport

	{
		IValSystem Parent { get; }
		/// <summary>有効である。</summary>
		bool IsEnabled{ get; set;}
		/// <summary>内蔵アドレス値を更新する。</summary>
		int RegisterStartAddress{ get; set; }
		/// <summary>表示するデータの長さ</summary>
		int RegisterLength{ get; set; }
		/// <summary>パスワード</summary>
		int Password{ get; set; }
		/// <summary>シリアル通信ポート</summary>
		string Com{ get; set; }
		/// <summary>使えるポートの名前</summary>
		List<string> ComList{ get; }
		/// <summary>起動モード</summary>
		CommDebuggerTriggerMode TriggerMode{ get; set; }
		/// <summary>起動モード</summary>
		List<CommDebuggerTriggerMode> TriggerModeList{ get; }
		/// <summary>文長下限値</summary>
		int MinimumLength{ get; set; }
		/// <summary>文長上限値</summary>
		int MaximumLength{ get; set; }
		/// <summary>先頭文字</summary>
		int DefinedFirstByte{ get; set; }
		/// <summary>通信仕様説明書</summary>
		CommDebuggerProtocol Protocol{ get; set; }
		/// <summary>通信仕様説明書</summary>
		List<CommDebuggerProtocol> ProtocolList{ get; }
		/// <summary>自局アドレス</summary>
		int Station{ get; set; }
		/// <summary>対象ビット式機能コード</summary>
		IModbusCode HandleCode{ get; set; }
		/// <summary>
		/// Choices for HandleCode, just as ComList, TriggerModeList and ProtocolList supply Com,
		/// TriggerMode and Protocol; all four are List rather than IList.
		/// </summary>
		List<IModbusCode> HandleCodeList{get;}
		/// <summary>対象ビットアドレス</summary>
		int TargetAddress{ get; set; }
		/// <summary>対象ビット数</summary>
		int TargetQuantity{ get; set; }
		/// <summary>作動中である。</summary>
		bool IsWorking{ get; set; }
		/// <summary>初期化ボタンの図形である。</summary>
		bool InitPort{ get; set;}
		/// <summary>
		/// This interface fixes no unit or range for these four integer settings.
		/// </summary>
		int ReceivingInterval{ get; set; }
		int Tx_Rx_Interval{ get; set; }
		int PackageAll{ get; set; }
		int PackageModbus{ get; set; }
		/// <summary>文字列受信集計</summary>
		IList<ICommDebuggerPackage> PackageList { get; }

		/// <summary>参照して保存する。</summary>
		void WriteParams();
	}
	/// <summary>
	/// One received package. Only Stat has a setter, so the receive state can change while Length,
	/// Data and DataString are only readable here.
	/// </summary>
	public interface ICommDebuggerPackage
		: INotifyPropertyChanged
	{
		/// <summary>状態</summary>
		CommDebuggerPackageReceiveStat Stat { get; set; }
		/// <summary>長さ</summary>
		int Length { get; }
		/// <summary>データ実体</summary>
		byte[] Data { get; }
		/// <summary>文字列データ実体</summary>
		string DataString { get; }
	}
}
