namespace Draverio.Common.Programs.STLs
{
    /// <summary>
    /// 語法表異常。
    /// </summary>
    public enum Enum_IStlError { StackEmpty, MStackEmpty }
}
