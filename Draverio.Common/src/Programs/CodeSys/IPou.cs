/*
 * Declares one POU as an ordered, change-notifying list of IPouNet networks, together with the
 * state around it: generated C texts, variable and body code with their parsed trees, variables
 * and actions each held both as a list and as a name-keyed dictionary, SFC, CFC and ST content,
 * and memory entries with their occupied sizes. Edits go through caret moves, with a separate Sfc
 * set of caret methods, and then through command execution with undo and redo, where a Sync family
 * handles commands of outside origin. FindPou and FindVar have the same signatures as
 * ICsAssembly's, although IPou does not extend it, and AnalogMonitor shares its name and
 * description with IPouNet.AnalogMonitor.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.CodeSys.Codes;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.CodeSys.Monitors;
using Draverio.Common.Programs.CodeSys.SFCs;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.FuncBlocks.Trees;
using Draverio.Common.Programs.CodeSys.Memories;
using Draverio.Common.UI;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// ある局面を表す
    /// </summary>
    public interface IPou : IQList<IPouNet>, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// このPouの名前を得る。
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// ディレクトリの配置を考慮し、このPouのフルパスの名前を得る。
        /// </summary>
        string FullPath { get; }

        /// <summary>
        /// 検証機が生成した初期化コード
        /// </summary>
        string CInit { get; set; }

        /// <summary>
        /// 検証機が生成した、C言語における関数の名前
        /// </summary>
        string CName { get; set; }

        /// <summary>
        /// 検証機が生成したチェック結果としてのC言語ファイル
        /// </summary>
        string CFile { get; set; }

        /// <summary>
        /// 検証機が生成したエラー結果の混じったチェック結果としてのC言語ファイル
        /// </summary>
        string OFile { get; set; }

        /// <summary>
        /// 検証機が生成したシミュレータ用C言語ファイル
        /// </summary>
        string CSimuFile { get; set; }

        /// <summary>
        /// このPouのモニタを得る。
        /// </summary>
        ICsMonitorObject Monitor { get; }

        /// <summary>
        /// 親ディレクトリの集合を得る。集合順に、フォルダに配置されている事を表す。
        /// </summary>
        IList<string> Folders { get; }

        /// <summary>
        /// 親POUを得る。双方向リンクしているため、無限ループに注意する事。
        /// </summary>
        IPou Parent { get; }

        /// <summary>
        /// 生成の元になった情報（XMLから直接生成した場合や、コピー元なら該当する）
        /// </summary>
        ILad Origin { get; }

        /// <summary>
        /// 属している名前空間
        /// </summary>
        ICsAssembly OwnedAss { get; set; }

        /// <summary>
        /// 属しているアプリケーション
        /// </summary>
        ICsApplication OwnedApp { get; set; }

        /// <summary>
        /// Pou種別を得る。
        /// </summary>
        Enum_Pou E { get; }

        /// <summary>
        /// このPouの中で最上にあるPou種別を得る。
        /// </summary>
        Enum_Pou EnumAncestor { get; }

        /// <summary>
        /// Pouの内容形態を得る。Parentがnullの時は編集中でないことを表す。
        /// </summary>
        Enum_PouProgStyle ProgStyle { get; }

        /// <summary>
        /// Pouのヘッダ部にあたる部分の簡易プロ解析データを得る。
        /// prog: 変数値に対する変換（アプリケーションに必要な変数どうかの判定、直値を変数に当てはめるなど）
        /// view: 変数欄の記入中の変数記法と変数名を結びつける
        /// </summary>
        ICodeTree VariableCodeTree { get; }

        /// <summary>
        /// Pouの内容において記入中のシーケンス上のテキストを機械的に翻訳して得られる簡易プロ解析データを得る。
        /// </summary>
        ICodeTree CodeTree { get; }

        /// <summary>
        /// 編集時のカーソル
        /// </summary>
        IPouCaret Caret { get; set; }

        /// <summary>
        /// Pouの文字列表現から、変数の集合を得る。
        /// </summary>
        string VariableCode { get; set; }

        /// <summary>
        /// Pouの文字列表現から、シーケンス上のテキストを機械的に翻訳して得る。
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// 変数の集合
        /// </summary>
        IList<ICsVar> Variables { get; }

        /// <summary>
        /// 名前による変数の辞書
        /// </summary>
        IDictionary<string, ICsVar> VarsDict { get; }

        /// <summary>
        /// PouがFunctionBlockならばその中にあるアクション。
        /// </summary>
        IList<IPou> Actions { get; }

        /// <summary>
        /// PouがFunctionBlockならばその中にあるアクション。
        /// </summary>
        IDictionary<string, IPou> ActionsDict { get; }

        /// <summary>
        /// Actions集合の要素変更時イベント
        /// </summary>
        event NotifyCollectionChangedEventHandler ActionsChanged;

        /// <summary>
        /// PouがSFCならば、Pouの内容の起点。
        /// </summary>
        IPouSfcObj SfcRoot { get; set; }

        /// <summary>
        /// PouがSFCならば、視点位置。
        /// </summary>
        IPouSfcCaret SfcCaret { get; set; }

        /// <summary>
        /// PouがCFCならば、Pouの内容。
        /// </summary>
        IPouCfc Cfc { get; }

        /// <summary>
        /// PouがSTならば、コード上の項を見つけるために解析した後に得られる解析結果。
        /// </summary>
        IList<IStObject> StObjects { get; }

        /// <summary>
        /// PouがSTならば、コード上のエラーを見つけるために解析した後に得られる結果。
        /// </summary>
        IList<IStError> StErrors { get; }

        /// <summary>
        /// POU-PRGのみ。FunctionかFunctionBlockではNULLが返る。
        /// </summary>
        ISet<IPou> Externs { get; }

        /// <summary>
        /// POU-PRGのみ。FunctionかFunctionBlockではNULLが返る。
        /// </summary>
        ISet<ICsAssembly> ExternAssemblies { get; }

        /// <summary>
        /// インスタンスメモリ
        /// </summary>
        ICsMemoryEntry MemoryEntry { get; set; }

        /// <summary>
        /// リテインメモリ
        /// </summary>
        ICsMemoryEntry RetainEntry { get; set; }

        /// <summary>
        /// 持続メモリ
        /// </summary>
        ICsMemoryEntry PersistantEntry { get; set; }

        /// <summary>
        /// A second settable ICsMemoryEntry for the instance area, kept alongside MemoryEntry, so
        /// the two can refer to different entries. The interface states no link between them, so
        /// setting one does not imply the other changes. MemoryOccupied is a separate settable
        /// count and is not derived from either entry here.
        /// </summary>
        ICsMemoryEntry WatchingMemoryEntry { get; set; }

        /// <summary>
        /// Retain-area counterpart of WatchingMemoryEntry, paired with RetainEntry in the same way.
        /// IPouReferenceLevelTree declares MemoryEntry, RetainEntry and PersistantEntry but no
        /// watching forms, so this trio is declared on the POU rather than on the tree.
        /// </summary>
        ICsMemoryEntry WatchingRetainEntry { get; set; }

        /// <summary>
        /// Persistent-area member of the watching trio, paired with PersistantEntry. The spelling
        /// "Persistant" is shared by PersistantEntry, PersistantOccupied,
        /// IPouReferenceLevelTree.PersistantEntry and the ispersistant parameter of
        /// ICodeSysProject.CreateVariable, so searches and renames have to use it as it stands.
        /// </summary>
        ICsMemoryEntry WatchingPersistantEntry { get; set; }

        /// <summary>
        /// インスタンスメモリの使用量
        /// </summary>
        int MemoryOccupied { get; set; }

        /// <summary>
        /// リテインメモリの使用量
        /// </summary>
        int RetainOccupied { get; set; }

        /// <summary>
        /// 持続メモリの使用量
        /// </summary>
        int PersistantOccupied { get; set; }

        /// <summary>
        /// これを呼出すのに必要なスタック容量
        /// </summary>
        int StackOccupied { get; set; }

        /// <summary>
        /// カーソルをコードに適合するフリーカーソルに変更する
        /// </summary>
        void FreeCaret();

        /// <summary>
        /// ネットワークをカーソル指示に変更する
        /// </summary>
        void MoveCaret(IPouNet net);

        /// <summary>
        /// オブジェクトをカーソル指示に変更する
        /// </summary>
        void MoveCaret(IPouObj obj);

        /// <summary>オブジェクトをカーソル指示に変更する</summary>
        void MoveCaret(IPouObj obj, Enum_PouCaret enumcaret);

        /// <summary>
        /// オブジェクトをカーソル指示に変更する
        /// </summary>
        void MoveCaret(IPouJudgeZone judge);
        /// <summary>
        /// シーケンスの部分範囲をカーソル指示に変更する
        /// </summary>
        void RangeCaret(IPouSequ sequ, int start, int count);
        /// <summary>
        /// シーケンスの部分範囲をカーソル指示に変更する
        /// </summary>
        void RangeCaret(IPouSequ sequ, int start, int count, bool isoriginright);

        /// <summary>
        /// オブジェクトをカーソル範囲に加える
        /// </summary>
        void ShiftCaret(IPouObj obj);

        /// <summary>
        /// オブジェクトをカーソル範囲に加える
        /// </summary>
        void ShiftCaret(IPouJudgeZone judge);

        /// <summary>カーソルをコードに適合するフリーカーソルに変更する</summary>
        void SfcFreeCaret();
        /// <summary>オブジェクトをカーソル指示に変更する</summary>
        void SfcMoveCaret(IPouSfcObj obj);
        /// <summary>オブジェクトをカーソル指示に変更する</summary>
        void SfcMoveCaret(IPouSfcObj obj, Enum_PouSfcCaret enumcaret);
        /// <summary>オブジェクトをカーソル指示に変更する</summary>
        void SfcMoveCaret(IPouSfcJudgeZone judge);
        /// <summary>シーケンスの部分範囲をカーソル指示に変更する</summary>
        void SfcRangeCaret(IPouSfcSequ sequ, int start, int count);
        /// <summary>シーケンスの部分範囲をカーソル指示に変更する</summary>
        void SfcRangeCaret(IPouSfcSequ sequ, int start, int count, bool isoriginright);
        /// <summary>オブジェクトをカーソル範囲に加える</summary>
        void SfcShiftCaret(IPouSfcObj obj);
        /// <summary>オブジェクトをカーソル範囲に加える</summary>
        void SfcShiftCaret(IPouSfcJudgeZone judge);

        /// <summary>
        /// ビュー更新を要請する。
        /// </summary>
		void InvalidateVisual();

        //  #####################################################################
        /// <summary>
        /// コマンドの実行を試みる
        /// </summary>
        bool CanExecute(IMCommand cmd);

        /// <summary>
        /// コマンドの実行を試みる
        /// </summary>
        bool CanExecute();

        /// <summary>
        /// Parameterless check in the Sync family, alongside CanSyncUndo and CanSyncRedo, which sit
        /// beside the void CmdSync, CmdSyncUndo and CmdSyncRedo methods. Unlike
        /// CanExecute(IMCommand), it is not given a command, so its answer cannot depend on which
        /// command a caller has in mind.
        /// </summary>
        bool CanSyncExecute();

        /// <summary>
        /// コマンドを実行する
        /// </summary>
        void Execute(IMCommand cmd);

        // ###

        /// <summary>
        /// undo操作が可能かどうかを表す。
        /// </summary>
        bool CanUndo();

        /// <summary>
        /// undo操作が可能かどうかを表す。
        /// </summary>
        bool CanSyncUndo();

        /// <summary>
        /// redo操作が可能かどうかを表す
        /// </summary>
        bool CanRedo();

        /// <summary>
        /// redo操作が可能かどうかを表す。
        /// </summary>
        bool CanSyncRedo();

        /// <summary>
        /// Void, parameterless member at the head of the Cmd group. Unlike CmdExecute and CmdSync
        /// it takes no command, and unlike CmdUndo and CmdRedo it hands nothing back, so any effect
        /// it has stays inside the implementing POU.
        /// </summary>
        void CmdReset();

        /// <summary>IPouCmdを使ったコマンドパターンの実行</summary>
        void CmdExecute(IPouCmd cmd);

        /// <summary>外部由来の命令から編集する</summary>
        void CmdSync(IPouCmd cmd);

        /// <summary>外部から編集する</summary>
        void CmdSyncUndo();

        /// <summary>
        /// Unlike CmdSyncUndo, which is void, this returns an IPouCmd, so a caller can keep the
        /// command the undo produced or forward it, for instance to another POU's CmdSync. The
        /// result is IDisposable and exposes its own Undo, Redo, AfterUndo and AfterRedo.
        /// </summary>
        IPouCmd CmdUndo();

        /// <summary>外部から編集する</summary>
        void CmdSyncRedo();

        /// <summary>
        /// Redo counterpart of CmdUndo: it returns an IPouCmd where CmdSyncRedo returns nothing, so
        /// the same keeping or forwarding of the resulting command applies, and the result is
        /// likewise IDisposable.
        /// </summary>
        IPouCmd CmdRedo();


        // ###

        // ###

        /// <summary>指定された文字列入力エリアに指定されたテキストを入力する</summary>
        void Change(IPouArg arg, string newtext);
        /// <summary>指定されたブロック名入力エリアに指定されたテキストを入力する</summary>
        void ChangeBlockName(IPouUnit unit, string newtext);
        /// <summary>指定されたブロック名入力エリアに指定されたテキストを入力する。操作はブロックの変更である。</summary>
        void ChangeName(IPouUnit unit, string newtext);
        /// <summary>指定されたルートにある既存のIDに対して、新しくネットワークを作成する</summary>
        IPouNet CreateNetwork(int id);

        /// <summary>指定されたルート上に新規入力ブロックを挿入する</summary>
        void InsertBlock(IPou pou);
        /// <summary>指定されたルート上に新規入力ブロックを挿入する</summary>
        void InsertBlock(ICsOperator oper);
        /// <summary>指定されたルート上に新規入力ブロックをENを加えて挿入する</summary>
        void InsertBlockWithEN(IPou pou);
        /// <summary>指定されたルート上に新規入力ブロックをENを加えて挿入する</summary>
        void InsertBlockWithEN(ICsOperator oper);

        /// <summary>指定されたコントロールにある入力ブロックを置き換える</summary>
        void ReplaceBlock(IPou pou);
        /// <summary>指定されたコントロールにある入力ブロックを置き換える</summary>
        void ReplaceBlock(ICsOperator oper);
        /// <summary>指定されたコントロールにある入力ブロックをENあり状態に変更する。ENなしの場合は無効</summary>
        void ReplaceBlock();
        /// <summary>指定されたコントロールにある入力ブロックをENあり状態に変更する。ENありの場合は無効</summary>
        void ReplaceBlockWithEN();

        // ### cfc

        /// <summary>CFCオブジェクトを挿入する</summary>
        void Insert(IPouCfcObject cfcobject);

        /// <summary>CFCオブジェクトを削除する</summary>
        void Remove(IPouCfcObject cfcobject);

        /// <summary>CFCオブジェクトを指定位置へ移動する</summary>
        void Move(IPouCfcObject cfcobject, int x, int y);

        /// <summary>CFCオブジェクトを指定位置へ接続する</summary>
        void Link(IPouCfcObject cfcobject, int x, int y);

        /// <summary>CFCオブジェクトのテキストを変更する</summary>
        void Change(IPouCfcObject cfcobject, string newtext);

        /// <summary>CFCオブジェクトのブロック名を変更する</summary>
        void ChangeBlockName(IPouCfcObject cfcobject, string newtext);

        /// <summary>cfc変数欄の編集</summary>
        void IvVarCodeChange(int _index, int _length, int _delta, IList<char> _text);

        /// <summary>cfc通常欄の編集</summary>
        void IvCodeChange(int _index, int _length, int _delta, IList<char> _text);

        /// <summary>CodeからCode配列へ行の分離を行う</summary>
        void VarCodeToList();

        /// <summary>Code配列からCodeへ行を結合する</summary>
        void VarListToCode();

        /// <summary>大文字への変換</summary>
        string CodeUpper(string code);

        /// <summary>位置からCodeにおける行と位置を求める</summary>
        int GetVariableCodeLineAndColumn(int index, out int column);

        /// <summary>位置からCodeにおける行と位置を求める</summary>
        int GetCodeLineAndColumn(int index, out int column);

        /// <summary>位置に対するエラーを求める。</summary>
        IStError GetCodeError(int index);

        /// <summary>範囲に対するエラーを求める。</summary>
        IList<IStError> GetCodeErrors(int index, int length);

        /// <summary>一つの名前をクエリする</summary>
        IPou FindPou(string name);

        /// <summary>一つの名前をクエリする</summary>
        ICsVar FindVar(string name);

        /// <summary>一つの名前をクエリする</summary>
        IPou FindPouIncluded(string name);

        /// <summary>一つの名前をクエリする</summary>
        ICsVar FindVarIncluded(string name);

        // ###

        /// <summary>オンライン中に一度だけ呼び出されるメソッド。</summary>
        void InitializeMonitor();

        /// <summary>中身の変更を実際の変数に上書きせず、上書きしないアクセスのために必要な変換処理のデータを更新する</summary>
        void AnalogMonitor();
    }
}
