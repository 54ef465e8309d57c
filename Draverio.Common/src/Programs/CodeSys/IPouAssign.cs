namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// 代入を表す。入力値が出力値に複写される。
    /// </summary>
    public interface IPouAssign : IPouUnit
    {
    }
}
