/*
 * Three values, FindingKey, StartPoint and EndPoint, numbered 0 to 2 by default.
 */
namespace Draverio.View.CAD
{
    /// <summary>
    /// 表示基准点是什么。
    /// </summary>
    public enum Enum_CADAlignPoint
    {
        FindingKey, StartPoint, EndPoint
    }
}
