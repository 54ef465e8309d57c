using Draverio.Common.CAD.Shapes;
using System;
using System.ComponentModel;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルートの先行表示物の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADRoutePreviewObject : INotifyPropertyChanged, ICADRouteEdge
    {
        /// <summary>
        /// 物体を取得します。
        /// </summary>
        ICADObject Object { get; }

        /// <summary>
        /// 切替え固定か取得し、または設定します。
        /// </summary>
        new bool LockDirection { get; set; }
    }
}
