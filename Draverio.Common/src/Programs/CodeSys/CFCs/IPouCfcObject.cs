using System.ComponentModel;
using System.Collections.Generic;

namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// 引数を持つオブジェクトの塊を表す。
    /// </summary>
    public interface IPouCfcObject : INotifyPropertyChanged
    {
        /// <summary>
        /// 入力のPouObjの種別を得る。
        /// </summary>
        Enum_PouCfcObject E { get; }

        /// <summary>CFCパーツを持つPOUを得る</summary>
        IPouCfc Cfc { get; }

        /// <summary>
        /// Sfcを含む全ての構造を問わず保持できる図面データを得る
        /// </summary>
        IPouCfcViewObject View { get; set; }

        /// <summary>レイアウト上の位置</summary>
        int X { get; set; }

        /// <summary>レイアウト上の位置</summary>
        int Y { get; set; }

        /// <summary>レイアウト上の位置</summary>
        int Width { get; set; }

        /// <summary>レイアウト上の位置</summary>
        int Height { get; set; }

        /// <summary>識別番号</summary>
        int Identify { get; set; }

        #region アルゴリズム上の予約語
        /// <summary>アルゴリズム上の予約語</summary>
        int Tick0 { get; set; }
        /// <summary>アルゴリズム上の予約語</summary>
        int Tick1 { get; set; }
        #endregion


        // ###

        /// <summary>ビューの更新を開始する</summary>
        void InvalidateView();

        /// <summary>引数の集合を返す（RectのみEN引数がある</summary>
        IEnumerable<IPouCfcArgument> GetArguments();
    }
}
