namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADの図形のBスパインフラグを表す列挙型です。
    /// </summary>
    public enum Enum_CADBSplineFlag
    {
        /// <summary>
        /// 総予定距離。
        /// </summary>
        TotalLength,
        /// <summary>
        /// 始端ビーフルパラメータ統一。
        /// </summary>
        CenterwardParametilize,
        Periodic,
        Chord,
    }
}
