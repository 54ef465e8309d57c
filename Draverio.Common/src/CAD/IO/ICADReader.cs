using Draverio.Common.CAD.Shapes;
using System;

namespace Draverio.Common.CAD.IO
{
    /// <summary>
    /// CAD情報を読み込む機能を提供するインターフェースです。
    /// </summary>
    public interface ICADReader : IDisposable
    {
        /// <summary>
        /// 次の物体を読み込みます。
        /// ただし終わりに達した場合は、nullを返します。
        /// </summary>
        /// <returns>物体。</returns>
        ICADObject Read();
    }
}
