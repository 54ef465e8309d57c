/*
 * Declares a grid coordinate with read-only X and Y.
 */
namespace Draverio.Common.Programs.SFCs
{
    /// <summary>
    /// 步階轉移編輯的座標單元。
    /// </summary>
    public interface ISfcPoint
    {
        int X { get; }
        int Y { get; }
    }
}
