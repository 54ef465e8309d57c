namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// 空の要素を表す。ネットワーク上で何もしない場所を埋める。
    /// </summary>
    public interface IPouEmpty : IPouObj
    {
    }
}
