using System.Windows;
using System.Windows.Media;
using Draverio.Common.Programs.CodeSys.SFCs;
using Draverio.Common.Programs.CodeSys.CFCs;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POU図でオブジェクトが占めている範囲の内一部分を特定するためのオブジェクトを表す。
    /// </summary>
    public interface IPouJudgeZone
    {
        /// <summary>
        /// アクセス可能な部分を得る。
        /// </summary>
        Enum_PouJudgeZone E { get; }

        /// <summary>
        /// オブジェクトのView
        /// </summary>
        IPouViewObject Parent { get; }

        /// <summary>
        /// オブジェクト
        /// </summary>
        IPouObj Obj { get; }

        /// <summary>
        /// 操作可能で表示されている矩形範囲を得る。
        /// </summary>
        Rect Rect { get; }
        /// <summary>
        /// オブジェクトの文字列描画情報を得る。
        /// </summary>
        FormattedText Text { get; }

        /// <summary>
        /// Judgeゾーンの絶対座標
        /// </summary>
        Rect GetLocation();
    }
}
