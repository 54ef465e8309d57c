/*
 * Identifies which export progress is reported; only Program exists.
 */
using Draverio.Core.Programs;

namespace Draverio.Core.Progresses
{
    /// <summary>
    /// 表示具体的进度条的代码的标识
    /// </summary>
    public enum Enum_ExportProgress : int
    {
        Program = 0,
    }
}
