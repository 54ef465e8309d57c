using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.CodeSys.Globals;
using Draverio.Common.Programs.CodeSys.Libraries;
using Draverio.Common.Programs.CodeSys.Tasks;
using Draverio.Common.Programs.CodeSys.Directories;
using Draverio.Common.Programs.CodeSys.Visuals;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.CodeSys.Memories;
using Draverio.Common.Programs.CodeSys.Intermaps;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// CodeSysのプロジェクトを表す
    /// </summary>
    public interface ICodeSysProject : INotifyPropertyChanged, ICsAssembly
    {
        /// <summary>
        /// POU（プログラム機構単位）の最上位集合を得る。
        /// ディレクトリ下にあるPOUを全て含む。
        /// </summary>
        IEnumerable<ICsDirectoryHandle> Directories { get; }

        /// <summary>
        /// アプリケーションの一覧を得る。
        /// </summary>
        IEnumerable<ICsApplication> Applications { get; }

        /// <summary>
        /// POU（プログラム機構単位）の全体集合を得る。
        /// </summary>
        IEnumerable<IPou> Pous { get; }

        /// <summary>
        /// グローバル変数の集合を得る。
        /// </summary>
        IEnumerable<ICsGlobal> Globals { get; }

        /// <summary>
        /// 構造体変数の集合を得る。
        /// </summary>
        IEnumerable<ICsStruct> Structs { get; }

        /// <summary>
        /// 画面の集合を得る。
        /// </summary>
        IEnumerable<ICsVisual> Visuals { get; }

        /// <summary>
        /// ライブラリマネージャを得る。
        /// </summary>
        ICsLibraryManager LibraryManager { get; }

        /// <summary>
        /// メモリシステムを得る。
        /// </summary>
        ICsMemorySystem MemorySystem { get; }

        /// <summary>
        /// 中間変数マップシステムを得る。
        /// </summary>
        ICsIntermapSystem IntermapSystem { get; }

        /// <summary>
        /// プロジェクトの設定を得る。
        /// </summary>
        ICsProjectSetting ProjSetting { get; }

        /// <summary>
        /// プロジェクトの情報を得る。
        /// </summary>
        ICsProjectInfo ProjInfo { get; }

        /// <summary>
        /// 変数を追加する
        /// </summary>
        void CreateVariable(IPou pou, Enum_CsVar evar, string name, string type, string initvalue, string address, bool isconst, bool isretain, bool ispersistant);

        /// <summary>
        /// IPous集合の要素変更時イベント
        /// </summary>
        event NotifyCollectionChangedEventHandler PousChanged;
        /// <summary>
        /// IGlobals集合の要素変更時イベント
        /// </summary>
        event NotifyCollectionChangedEventHandler GlobalsChanged;

        /// <summary>演算子インスタンスを生成する</summary>
        ICsOperator CreateOperator(Enum_CsOperatorType opertype);

        /// <summary>引数を指定して演算子インスタンスを生成する</summary>
        ICsOperator CreateOperator(Enum_CsOperatorType opertype, int inputcount);

        /// <summary>内部モデルの矛盾を洗い出し、エラーの一覧を得る。</summary>
        IList<ICsError> Check();

        /// <summary>最終ファイルを生成し出力する。</summary>
        void GenerateFinal();

        /// <summary>シミュレータ用ファイルを生成し出力する。</summary>
        void GenerateSimu();

        /// <summary>バイナリを生成して実機へ送信する。</summary>
        void GenerateBin();

        /// <summary>オンライン中に一回だけ呼び出しメソッド</summary>
        void InitializeMonitor();

        /// <summary>ビューイベント</summary>
        void InvalidateVisual();

        /// <summary>ネットワーク内の全ての引数の変換値を予めセットする</summary>
        void WriteAllPrepareValue();
    }
}
