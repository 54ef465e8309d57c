namespace Draverio.Core.CodeSys.Files
{
    /// <summary>
    /// 変数空間区分
    /// </summary>
    public enum Enum_Variable
    {
        /// <summary>
        /// グローバル
        /// </summary>
        Global = 0 ,

        /// <summary>
        /// アクセス先
        /// </summary>
        Access ,

        /// <summary>
        /// コンフィグレーション
        /// </summary>
        Config ,
    }
}
