using System;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.CodeSys;
namespace Draverio.Common.Programs.Syncs
{
	/// <summary>
	/// A queued unit of work. Only the fields that its kind E needs are set, and it must be
	/// disposed when finished.
	/// </summary>
	public interface IProgramSyncTask : IDisposable
	{
		///<summary> タスクの種類を取得します。 </summary>
		Enum_IProgramSyncTask E { get; }
    ///<summary> プログラムの種類の列挙データ値を取得または設定するプロパティです。 </summary>
		Enum_ProgramType NewProgType { get; set; }
    ///<summary> 処理に関係するラダーオブジェクトを取得または設定するプロパティです。 </summary>
		ILad Lad { get; set; }
    ///<summary> 処理に関係するSFCユニットオブジェクトを取得または設定するプロパティです。 </summary>
		ISfcUnit SfcUnit { get; set; }
    ///<summary> 処理に関係するラダーコマンドオブジェクトを取得または設定するプロパティです。 </summary>
		ILadCmd Cmd { get; set; }
    ///<summary> 処理に関係するSFCコマンドオブジェクトを取得または設定するプロパティです。 </summary>
		ISfcCmd SfcCmd { get; set; }
    ///<summary> 処理に関係するPOUコマンドオブジェクトを取得または設定するプロパティです。 </summary>
		IPouCmd PouCmd { get; set; }
    ///<summary> プログレスバーの制御オブジェクトを取得または設定するプロパティです。 </summary>
		IProjectProgress Progress { get; set; }
    ///<summary> 処理の開始時の動作を取得または設定するプロパティです。 </summary>
		IProgramSyncAction StartAction { get; set; }
    ///<summary> 処理の終了時の動作を取得または設定するプロパティです。 </summary>
		IProgramSyncAction EndAction { get; set; }
    ///<summary> タスクを実行します。 </summary>
		void Execute();
	}
}
