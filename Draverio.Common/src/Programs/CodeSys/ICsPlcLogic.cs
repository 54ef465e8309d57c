namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// CodeSysプロジェクトのPLCロジック
    /// </summary>
    public interface ICsPlcLogic
    {
    }
}
