namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路の手動動作を表す列挙型です。
    /// </summary>
    public enum Enum_CADManuAction
    {
        /// <summary>
        /// 無動作動作。
        /// </summary>
        Empty,
        /// <summary>
        /// 入力動作。
        /// </summary>
        Input,
        /// <summary>
        /// 出力動作。
        /// </summary>
        Output,
        /// <summary>
        /// 遅延動作。
        /// </summary>
        Delay,
        /// <summary>
        /// 独自動作。
        /// </summary>
        Custom,
        /// <summary>
        /// 参照動作。
        /// </summary>
        Reference,
        /// <summary>
        /// 複合動作。
        /// </summary>
        Complex,
    }
}
