using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// 名前空間
    /// </summary>
    public interface ICsAssembly
    {
        /// <summary>名前の先頭を分離する</summary>
        string GetFirstName(ref string path);

        /// <summary>指名したPOUを返す。見つからなければnullを返す。</summary>
        IPou FindPou(string name);

        /// <summary>指定した変数を返す。見つからなければnullを返す。</summary>
        ICsVar FindVar(string name);
    }
}
