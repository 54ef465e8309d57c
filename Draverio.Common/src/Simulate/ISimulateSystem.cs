using System;
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Simulate.Breakpoints;


namespace Draverio.Common.Simulate
{
	/// <summary>
	/// Builds a DLL from the generated project source, runs it, and steps it through breakpoints.
	/// </summary>
	public interface ISimulateSystem : INotifyPropertyChanged
	{

		/// <summary>
		/// インストールしているシミュレーションを行うためのプログラムソースおよびビルドスクリプトのひな形プログラムソースを
		/// 操作できるインスタンス、あるいはそうでなければ、ヌル値を取得します。
		/// </summary>
		ISimulateFunctionExchange FuncExch
		{
			get;
		}


		/// <summary>
		/// Dll ファイルの実体が作られる数多くの階層で浅めのディレクトリを取得します（仮組体ファイルディレクトリ）。
		/// </summary>
		string BuildPath
		{
			get;
		}


		/// <summary>
		/// ビルドされた Dll ファイルのパスを取得または設定します。
		/// 未設定の場合は null 値を返します。
		/// </summary>
		string DllPath
		{
			get;
			set;
		}


		/// <summary>
		/// 最後にヒットしたブレイクポイントのインスタンスを取得します。
		/// ヒットしているものが存在しない場合はヌル値を返します。
		/// </summary>
		ISimulateBreakpoint HitBP
		{
			get;
		}


		/// <summary>
		/// エラーの識別番号を取得します。
		/// </summary>
		int ErrorId
		{
			get;
		}


		/// <summary>
		/// 現在の解析階層を取得します。
		/// シミュレートが実行されていない場合（IsAlive フラグが false）は常にゼロの値を返します。
		/// </summary>
		int CallLevel
		{
			get;
		}


		/// <summary>
		/// 現在の予約状態を示すインスタンスを返します。
		/// </summary>
		ISimulateAction Action
		{
			get;
		}


		/// <summary>
		/// 現在のシミュレートの状態を取得します。
		/// IsAlive = false である場合は、常に Enum_SimulateStatus.Stop の値を返します。
		/// </summary>
		Enum_SimulateStatus Status
		{
			get;
		}


		/// <summary>
		/// シミュレートが現在実行中かどうかを示すフラグを返します。
		/// </summary>
		Boolean IsAlive
		{
			get;
		}


		/// <summary>
		/// シミュレートが一時停止した出来事が発生した場合に操作者にその知らせを送ります。
		/// 一時停止をしたあと Sync*** メソッドを使用しない限りは一時停止の状態のままになります。
		/// </summary>
		event EventHandler SimulatePaused;


		/// <summary>
		/// シミュレートを開始します。
		/// 既にシミュレートが動いていると例外が発生します。
		/// </summary>
		void Start();


		/// <summary>
		/// #Soon
		/// #Release
		/// シミュレートの実行を終了します。
		/// </summary>
		void Abort();


		/// <summary>
		/// 現在動いているラダー階層から脱出するフラグを立てます。
		/// 戻ったあとに、EndLadder 通知を受ける場合があります。
		/// 現在のシミュレートのフォーカスが、ブレイクポイントの待機地点にある場合は実行されません。
		/// 	この場合は Resume() メソッドを呼んでモニタリングを再開できることを知らせてください。
		/// </summary>
		void JumpOut();


		/// <summary>
		/// #Start
		/// #Release
		/// 次のコードへの突入を実行し、次のブレイクポイント待機を内側まで飛び込みます。
		/// </summary>
		void StepEnter();


		/// <summary>
		/// 次のコードへ移動し、次のブレイクポイント待機を内側まで飛び込みます。
		/// </summary>
		void StepFace();


		/// <summary>
		/// 指定したブレイクポイントまで実行を進める状態にします。
		/// </summary>
		void JumpTo(int bpid);


		/// <summary>
		/// 保留を終了して再開します。
		/// </summary>
		void Resume();


		/// <summary>
		/// プロジェクトのプログラムソースを生成します。
		/// </summary>
		IList<string> GenerateSource();


		/// <summary>
		/// プロジェクトのプログラムソースを生成します（プロジェクト全体のビルドを行うマスタプログラムソース、それ以外）。
		/// </summary>
		IList<string> GenerateCodeSysSource();


		/// <summary>
		/// プロジェクトのプログラムソースから Dll プログラムを生成します。
		/// 引数 sources をそのまま渡します。
		/// Generate*** で作った結果をそのまま渡します。
		/// 生成した Dll ファイルのパスを返します。
		/// </summary>
		string GenerateDll(IEnumerable<String> sources, out string error);

		/// <summary>
		/// プロジェクトのプログラムソースから Dll プログラムを生成します。
		/// 引数 sources をそのまま渡します。
		/// Generate*** で作った結果をそのまま渡します。
		/// 生成した Dll ファイルのパスを返します。
		/// </summary>
		string GenerateDll(IEnumerable<String> sources, String dllpath, out string error);


		/// <summary>
		/// #Start
		/// このインスタンスの IsActive を考慮せずに、ブレイクポイントの内容をすべてクリアします。
		/// </summary>
		void BreakpointClear();


		/// <summary>
		/// ブレイクポイントにブレイクポイントを加えます。
		/// </summary>
		void BreakpointAdd(ISimulateBreakpoint bp);


		/// <summary>
		/// このインスタンスの IsActive を考慮せずに、ブレイクポイントの内容を取り出します。
		/// </summary>
		void BreakpointRemove(ISimulateBreakpoint bp);


		/// <summary>
		/// #Start
		/// シミュレーションに使われるメモリブロックのサイズと名前情報の辞書、あるいは項目数を提案する辞書値を無理矢理得ます。
		/// </summary>
		IDictionary<string, uint> GetMemoryEntries();


		/// <summary>
		/// #Start
		/// ＣＮＣの飛ばし合いに使うパイプを入れます。
		/// </summary>
		void InstallCNCPipe(CNCToolPipe newpipe);


		void UninstallCNCPipe();


		/// <summary>
		/// Reads values.Length elements of area e from index on into values. A word area gives two
		/// words (low word first) to each int; a bit area gives 0 or 1. Elements outside the area
		/// are left as they are.
		/// </summary>
		void FC_BoolArray(Programs.Values.Enum_IValBaseType e, int index, bool[] values);

		void FC_ShortArray(Programs.Values.Enum_IValBaseType e, int index, short[] values);

		void FC_IntArray(Programs.Values.Enum_IValBaseType e, int index, int[] values);


		/// <summary>
		/// Writes values into area e from index on, in the same layout as the FC_*Array reads; a
		/// float takes two words as its bits. Elements outside the area are skipped.
		/// </summary>
		void FC_SetBoolArray(Programs.Values.Enum_IValBaseType e, int index, bool[] values);

		void FC_SetShortArray(Programs.Values.Enum_IValBaseType e, int index, short[] values);

		void FC_SetIntArray(Programs.Values.Enum_IValBaseType e, int index, int[] values);

		void FC_SetFloatArray(Programs.Values.Enum_IValBaseType e, int index, float[] values);
	}
}
