namespace Draverio.View.CAD.Editing.Steps
{
    /// <summary>
    /// Inputs of the circular array step.
    /// </summary>
    public enum Enum_CircleArmyStepMode
    {
        /// <summary>
        /// 阵列基准点。
        /// </summary>
        BasePoint,

        /// <summary>
        /// 个数。
        /// </summary>
        ItemsNumber,

        /// <summary>
        /// 总角度。
        /// </summary>
        TotalAngle
    }
}
