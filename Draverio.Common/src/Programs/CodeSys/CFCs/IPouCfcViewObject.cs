using System.Windows;
using System.Collections;
using System.Collections.Generic;

namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// CFCのオブジェクトのモデルを表す
    /// </summary>
    public interface IPouCfcViewObject
    {
        /// <summary>データ本体</summary>
        IPouCfcObject Core { get; }

        /// <summary>矩形範囲</summary>
        Rect Rect { get; }

        /// <summary>矩形範囲の整数版（デバッグ用）</summary>
        int IntWidth { get; }

        /// <summary>矩形範囲の整数版（デバッグ用）</summary>
        int IntHeight { get; }

        /// <summary>枠線の区切りの座標群</summary>
        IList<double> WidthDivides { get; }

        /// <summary>枠線の区切りの座標群</summary>
        IList<double> HeightDivides { get; }
    }
}
