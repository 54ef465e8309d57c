using System.ComponentModel;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート手動方法の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADRouteManuInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// この情報位置を初期化します。
        /// </summary>
        void Reset();

        /// <summary>
        /// この情報を複製し、返します。
        /// </summary>
        /// <returns>情報。</returns>
        ICADRouteManuInfo Clone();
    }
}
