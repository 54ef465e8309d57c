namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// CodeSysプロジェクトのデバイス
    /// </summary>
    public interface ICsDevice
    {
    }
}
