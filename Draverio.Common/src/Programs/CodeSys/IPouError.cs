namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// POU-STの変数宣言中で問題が見つかったことを表す。
    /// </summary>
    public interface IPouError : ICsError
    {
        /// <summary>エラーのあったPOU</summary>
        IPou Pou { get; }
    }

    /// <summary>
    /// POU-STで変数宣言中にエラーが見つかったことを表す。
    /// </summary>
    public interface IPouErrorAsSt : IPouError, ICsError
    {
        /// <summary>格納先</summary>
        STs.IStError StError { get; }
    }
}
