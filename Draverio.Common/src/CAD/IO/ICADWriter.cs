using Draverio.Common.CAD.Shapes;
using System;

namespace Draverio.Common.CAD.IO
{
    /// <summary>
    /// CAD情報を書出す機能を提供するインターフェースです。
    /// </summary>
    public interface ICADWriter : IDisposable
    {
        /// <summary>
        /// 次の物体を書出します。
        /// </summary>
        /// <param name="obj">物体。</param>
        void Write(ICADObject obj);

        /// <summary>
        /// 書出しの終了を通知します。
        /// </summary>
        /// <param name="cad">CAD本体。</param>
        void WriteEnd(ICAD cad);
    }
}
