/*
 * Selection state of a CFC object while it is edited, where 0 means nothing is selected.
 */
namespace Draverio.Common.Programs.CodeSys.CFCs
{
    /// <summary>
    /// PouViewで扱う、編集時オブジェクトの選択状態を表す。
    /// </summary>
    public enum Enum_PouCfcCaret
    {
        /// <summary>選択されていない</summary>
        Default = 0,
        /// <summary>route</summary>
        RouteSource = 1,
        /// <summary>routeTarget</summary>
        RouteTarget = 2,
        /// <summary>
        /// Alias of Default: both are 0, so default(Enum_PouCfcCaret) equals either name.
        /// </summary>
        None = Default,
    }
}
