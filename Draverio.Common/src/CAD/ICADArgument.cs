using Draverio.Common.CAD.Shapes;

namespace Draverio.Common.CAD
{
    /// <summary>
    /// CADの付属情報を提供するインターフェースです。
    /// </summary>
    public interface ICADArgument
    {
        /// <summary>
        /// 新規物体付属用情報を作成し、返します。
        /// </summary>
        /// <returns>付属用情報。</returns>
        ICADObjectArgument CreateObjectArgument();
    }
}
