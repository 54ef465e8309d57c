using System.Windows;
using System.Windows.Media;

namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// POU図でオブジェクトが占めている範囲の内一部分を特定するためのオブジェクトを表す。
    /// </summary>
    public interface IPouCfcJudgeZone
    {
        /// <summary>
        /// オブジェクトのView
        /// </summary>
        IPouCfcViewObject Parent { get; }

        /// <summary>アクセス可能な部分を得る。</summary>
        Enum_PouCfcJudgeZone E { get; }

        /// <summary>
        /// オブジェクト
        /// </summary>
        IPouCfcObject Obj { get; }

        /// <summary>
        /// 操作可能で表示されている矩形範囲を得る。
        /// </summary>
        Rect Rect { get; }

        /// <summary>
        /// オブジェクトの文字列描画情報を得る。
        /// </summary>
        FormattedText Text { get; }
    }
}
