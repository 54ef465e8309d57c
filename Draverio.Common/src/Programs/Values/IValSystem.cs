using Draverio.Common.Collection;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using System;
using System.Collections.Generic;


namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// Resolves address text into info and stores, and reads and writes values for the project and
	/// its device. It also holds monitor segments, test ranges and lock flags.
	/// </summary>
	public interface IValSystem : IDisposable
	{

		/// <summary>
		/// このインスタンスの所属プロジェクトを取得します。
		/// </summary>
		IProject Parent
		{
			get;
			set;
		}


		/// <summary>
		/// この値系が所属する値の獲得先となるデバイスを取得または設定します。
		/// </summary>
		Devices.IDevice Device
		{
			get;
			set;
		}


		/// <summary>
		///  この値系が所属する値の獲得先となるデバイスを取得または監視用デバイス系を取得または設定します。
		/// </summary>
		Devices.IDevice Device_Moni
		{
			get;
			set;
		}


		/// <summary>
		/// 使用されている回路プログラム系を取得または設定します。
		/// </summary>
		ILad Lad
		{
			get;
			set;
		}


		/// <summary>
		/// 値列系で使われる UnitWidth の値を取得または設定します。
		/// </summary>
		double UnitWidth
		{
			get;
			set;
		}


		/// <summary>
		/// 値列系で使われる UnitMaxChar の値を取得または設定します。
		/// </summary>
		int UnitMaxChar
		{
			get;
			set;
		}


		/// <summary>
		/// 設定値情報の診断を行わないことを示すフラグを取得または設定します。
		/// </summary>
		bool IsInfoMasked
		{
			get;
			set;
		}


		/// <summary>
		/// IValStoreT::ValueChanged イベントを消す必要がある場合に true の値を保持するフラグを取得または設定します。
		/// </summary>
		/// <summary>
		/// Raised when a value entry is added or one of its properties (the comment) changes.
		/// </summary>
		event ValSystemEventHandler Event;

		bool IsEventFrozen
		{
			get;
			set;
		}


		/// <summary>
		/// 設定値情報に変化があるごとにインクリメントする値を取得します。
		/// </summary>
		int ChangedTick
		{
			get;
		}


		/// <summary>
		/// 局所アドレスを解決した文章から安定情報の保持するインスタンスを取得します。
		/// </summary>
		IValInfo this[string text]
		{
			get;
		}


		/// <summary>
		/// 前回に文章からの変換に失敗したあとの理由を確認します。
		/// </summary>
		IValError GetLastError();


		/// <summary>
		/// 文章を解析したときにエラーが発生している場合は、それをクリアする。
		/// </summary>
		void ClearLastError();


		/// <summary>
		/// エラーメッセージの送受信時に使用するインスタンスを取得します。
		/// </summary>
		IValErrorTalker ErrorTalker
		{
			get;
		}


		/// <summary>
		/// 局所アドレスを解決した文章から基本アドレス情報を取得します。
		/// </summary>
		IValBaseType GetBase(string text);


		/// <summary>
		/// 局所アドレスを解決した文章から独自定義保存情報を取得します。
		/// </summary>
		IValAna GetDemoAna(string text);


		/// <summary>
		/// 局所アドレスを解決した文章から解析情報を取得します。
		/// </summary>
		IValAna GetAna(string text);


		/// <summary>
		/// 局所アドレスを解決した文章から安定情報を取得します。
		/// </summary>
		IValInfo GetInfo(string text);


		/// <summary>
		/// 局所アドレスを解決した文章から安定情報を取得します。
		/// text 引数は省略して渡すことができます。
		/// </summary>
		IValInfo GetInfo(IValBaseType bas, int idx);


		/// <summary>
		/// 局所アドレスを解決した文章から安定情報を取得します。
		/// text 引数は省略して渡すことができます。
		/// </summary>
		IValInfo GetInfo(IValBaseType bas, int idx, IValAccessType acc, int arg, bool ishighhalf);


		/// <summary>
		/// 局所アドレスを解決した文章から安定情報を取得します。
		/// 失敗した場合は Null を返します。
		/// </summary>
		IValInfo TryInfo(string text);


		/// <summary>
		/// 局所アドレスを解決した文章から安定情報を取得します。
		/// text 引数は省略して渡すことができます。
		/// </summary>
		IValInfo TryInfo(IValBaseType bas, int idx);


		/// <summary>
		/// 局所アドレスを解決した文章から安定情報を取得します。
		/// text 引数は省略して渡すことができます。
		/// </summary>
		IValInfo TryInfo(IValBaseType bas, int idx, IValAccessType acc, int arg, bool ishighhalf);


		/// <summary>
		/// 局所アドレスを解決した文章から設定値情報を取得します。
		/// text 引数は省略して渡すことができません。
		/// </summary>
		IValStore GetStore(string text, IValDataType dat);


		/// <summary>
		/// 局所アドレスを解決した文章から設定値情報を取得します。
		/// text 引数は省略して渡すことができます。
		/// </summary>
		IValStore GetStore(IValBaseType bas, int idx, IValBaseType vzb, int vzi, IValDataType dat, IValAccessType acc, int arg, bool ishighhalf);


		/// <summary>
		/// 設定値情報から、差分情報を加えることで新しい設定値情報を取得します。
		/// </summary>
		/// <param name="from">設定値情報の開始位置情報</param>
		/// <param name="delta">設定値情報間の差分情報</param>
		IValStore GetStore(IValStore from, IValStoreDelta delta);


		/// <summary>
		/// 設定値情報から、差分情報を加えることで新しい設定値情報を取得します。
		/// </summary>
		/// <param name="from">設定値情報の開始位置情報</param>
		/// <param name="delta">設定値情報間の差分情報</param>
		/// <param name="multiply">差分の増加倍数</param>
		IValStore GetStore(IValStore from, IValStoreDelta delta, int multiply);


		/// <summary>
		/// 局所アドレスを解決した文章から設定値情報を取得します。
		/// text 引数は省略して渡すことができます。
		/// </summary>
		IValStore TryStore(string text, IValDataType dat);


		/// <summary>
		/// 局所アドレスを解決した文章から設定値情報を取得します。
		/// 失敗した場合は Null を返します。
		/// </summary>
		IValStore TryStore(IValBaseType bas, int idx, IValBaseType vzb, int vzi, IValDataType dat, IValAccessType acc, int arg, bool ishighhalf);


		/// <summary>
		/// 基準となる設定値情報の Z 修飾子 (@) を解決した情報を値情報の形式で返します。
		/// </summary>
		IValInfo GetVZ(IValStore store);


		/// <summary>
		/// 基準となる設定値情報の Z 修飾子 (@) を解決した情報の番地を除いた情報 (Z, Z$Local1, @Ex0 など) を値情報の形式で返します。
		/// </summary>
		IValInfo GetVI(IValStore store);


		/// <summary>
		/// 局所アドレスを解決した文章から設定値情報を取得します。
		/// text 引数は省略して渡すことができません。
		/// </summary>
		IValStore GetDemoStore(string text);


		/// <summary>
		/// 基本アドレスと、その添え字までに構築する２分木を取得します。
		/// GetBase(text) を行って結果が出るまでに Database ロックされる可能性があります。
		/// </summary>
		SegTree<uint, IValInfo> GetSegTree(IValBaseType bas);


		/// <summary>
		/// 指定した識別子と見合うアクセスの種類を取得します。
		/// </summary>
		IValAccessType GetAccessType(Enum_IValAccessType e);


		/// <summary>
		/// 基本アドレスが依存する情報のリストを取得します。
		/// GetBase(text) を行って結果が出るまでに Database ロックされる可能性があります。
		/// </summary>
		IList<IValInfo> GetList(IValBaseType bas);


		/// <summary>
		/// 指定した入力キー一覧を取得します。
		/// </summary>
		/// <param name="text">類似を構成する文章、類似キーが欲しい文章。</param>
		IList<IValInputKey> GetInputKeys(ILadValType type, string text);


		/// <summary>
		/// 取得する IQObserveList で指定できる値は LabelMatch 型の引数のみです。
		/// </summary>
		IValSystem_LabelMatchList GetLabelMatchList();


		/// <summary>
		/// 最後に基本アドレスが使われたときの解析情報一覧を自身の言語で解析して返します。
		/// </summary>
		IList<IValInputKey> GetRecents(IValBaseType bas);


		/// <summary>
		/// このインスタンスでサポートされている改名前の値情報をすべて取得します。
		/// </summary>
		IEnumerable<IValInfo> GetInfos();


		/// <summary>
		/// ロードプロジェクトの Name アイテム情報で指定されているかつ、このインスタンスで保持するすべての値情報を取得します。
		/// ロードプロジェクトが存在しない場合は常に空集合を返します。
		/// </summary>
		IEnumerable<IValInfo> GetSavedInfos();


		IEnumerable<IValBaseType> GetBaseTypes();


		IEnumerable<IValDataType> GetDataTypes();


		IValDataType GetDataType(Programs.STs.IStDataType sttype);


		/// <summary>
		/// 最後に使われた文章一覧にｎ個めを追加して先頭とします。
		/// </summary>
		void AddRecent(IValInputKey inkey);


		/// <summary>
		/// 最後に使われた文章一覧にｎ個めを追加して先頭とします。
		/// ＭＦｃｐｕメモリ専用
		/// </summary>
		void AddRecent(string text);


		/// <summary>
		/// 値文章専用の設定値情報を取得します。
		/// </summary>
		IValStore GetStringStore(string text);


		/// <summary>
		/// このインスタンスの値系から文章定義を引いて、値系設計モードが無い状態で初期化できるラベルを取得します。
		/// </summary>
		IValElemItem GetUnrealizedLabel(string label);


		/// <summary>
		/// #Start
		/// コメント情報を推移的に更新できるように構築します。
		/// </summary>
		void BuildCommentBindingCvTv2CT();


		/// <summary>
		/// #Start
		/// コメント情報を推移的に更新できるように構築するのをやめます。
		/// </summary>
		void ClearCommentBindingCvTv2CT();


		/// <summary>
		/// 類似候補 name を構築します。
		/// </summary>
		string SimiliarLabel(string oldlabel);
		

		/// <summary>
		/// このインスタンスがシミュレーションを実行する際に最後に読みに行った時刻を取得または設定します。
		/// </summary>
		DateTime ReadTime
		{
			get;
			set;
		}


		/// <summary>
		/// このインスタンスがシミュレーションを実行する際に最後に書込みに行った時刻を取得または設定します。
		/// </summary>
		DateTime WriteTime
		{
			get;
			set;
		}


		/// <summary>
		/// このインスタンスが保持する値をすべて 0 にします。
		/// </summary>
		void ClearValues();


		/// <summary>
		/// 渡された IValStore インスタンスと見合う値を到達点と見立て、
		/// その到達点から Move を適応して得られた値情報の直線式を
		/// 丸めて残ったものを出力を返します。
		/// 
		/// 数値以外・ヌル値・到達点の一番目が完成していない歩道列の場合は正しくない動作をします。
		/// </summary>
		T Read<T>(IValStore vs);


		/// <summary>
		/// 渡された IValStore インスタンスと見合う値を到達点と見立て、
		/// その到達点から Move を適応して得られた値情報の直線式を
		/// 丸めて残ったものを出力を返します。
		/// 添え字Ａ値は引数値に一致します。
		/// 数値以外・ヌル値・到達点の一番目が完成していない歩道列の場合は正しくない動作をします。
		/// </summary>
		T Read<T>(IValStore vs, int offset);


		/// <summary>
		/// 渡された IValStore から見合う値を、引数を代作して index から上書きします。
		/// </summary>
		void Write<T>(IValStore vs, T val);


		/// <summary>
		/// 渡された IValStore から見合う値を、引数を代作して index から上書きします。
		/// 添え字Ａ値は引数値に一致します。
		/// </summary>
		void Write<T>(IValStore vs, T val, int offset);


		/// <summary>
		/// 渡された IValInfo インスタンスを、検査なしで読んだものを値を返します。
		/// </summary>
		T Read<T>(IValInfo vi);


		/// <summary>
		/// 渡された IValStore インスタンスを、検査なしで読んだものを値を返します。
		/// 添え字Ａ値は引数値に一致します。
		/// </summary>
		T Read<T>(IValInfo vi, int offset);


		/// <summary>
		/// 渡された IValStore から読み取った情報を、生のデータを渡されたと見立てて Conv の推移による直線式に対して
		/// 上書きできる Conv の標準化直線式に変換します。
		/// </summary>
		byte[] ReadBytes(IValInfo vi, int offset, int count);


		/// <summary>
		/// 渡された値を指定した情報が値系変換器として認識するデータ型に直して上書きします。
		/// 渡された情報と行く先地点が関係する情報は検査されます。
		/// </summary>
		void Write<T>(IValInfo vi, T val);


		/// <summary>
		/// 渡された値から行く先地点を計算して与えられた値を直して上書きします。
		/// </summary>
		void Write<T>(IValInfo vi, T val, int offset);


		/// <summary>
		/// 渡された値から行く先地点を計算して与えられた値を直して上書きします。
		/// </summary>
		void WriteBytes(IValInfo vi, int offset, byte[] data);


		/// <summary>
		/// この値系が保持する設定値情報が依存する直線系系統の一番若い値系情報を取得します。
		/// </summary>
		IEnumerable<IValInfo> GetDepends(IValStore vs);


		/// <summary>
		/// 監視項目一覧を取得します。
		/// </summary>
		IList<IMonitorViewport> MonitorViewports
		{
			get;
		}


		/// <summary>
		/// モニタリング項目一覧を取得します。
		/// </summary>
		IList<IMonitorValueSegment> MonitorValueSegments
		{
			get;
		}


		/// <summary>
		/// PLC からデータを読みだします。
		/// 通信に失敗すると、エラー要求情報が発信されます。
		/// </summary>
		void MonitorBackView();


		/// <summary>
		/// モニタリング項目一覧に新しい値を追加できるかを示す値を返します。
		/// </summary>
		bool OverflowInMonitoringDevice(IValInfo info);


		/// <summary>
		/// 「デバイス一括テスト指令」に渡して操作できる値系情報一覧を取得します。
		/// </summary>
		IEnumerable<IValRange> GetRanges();


		/// <summary>
		/// 「デバイス一括テスト指令」に渡して操作できる値系情報一覧を消去します。
		/// </summary>
		void ClearRanges();


		/// <summary>
		/// 「デバイス一括テスト指令」に渡して操作できる値系情報一覧に新しい情報を加えます。
		/// </summary>
		void AddRange(IValRange range);

		/// <summary>
		/// 「デバイス一括テスト指令」に渡して操作できる値系情報一覧に新しい情報を加えます。
		/// </summary>
		void AddRange(IValInfo start, int count);
		
		/// <summary>
		/// 「デバイス一括テスト指令」に渡して操作できる値系情報一覧に新しい情報を加えます。
		/// </summary>
		void AddRange(IValInfo start, int count, byte[] data);
		
		/// <summary>
		/// 「デバイス一括テスト指令」に渡して操作できる値系情報一覧に新しい情報を加えます。
		/// </summary>
		void AddRange(IValStore store, object data);


		/// <summary>
		/// モニタのエレメントの contenttype が即時入力であるものが書き込めるだけ書き込むべき比較情報列を返します。
		/// </summary>
		IEnumerable<IMonitorImmeDataSegment> RangeWritableSegments();


		/// <summary>
		/// 情報 src=>dst の移動を行います。
		/// </summary>
		void MoveRangeInfo(IValInfo src, IValInfo dst, int count);


		/// <summary>
		/// IValInfo # interflag の x@ を返します。
		/// </summary>
		bool IsShiftUsed(IValInfo vi);


		/// <summary>
		/// IValInfo # interflag の ~@ を返します。
		/// </summary>
		bool IsMathmaticUsed(IValInfo vi);


		/// <summary>
		/// １回以上すると、 UnlockRegisters でどうにかならない。
		/// </summary>
		void SetLock(IValInfo vi);


		void SetUnlock(IValInfo vi);


		void ClearUnlocks();


		/// <summary>
		/// これが true になると、 UnlockRegisters でもデータが改変されない。
		/// </summary>
		bool IsLock(IValInfo vi);
	}
}
