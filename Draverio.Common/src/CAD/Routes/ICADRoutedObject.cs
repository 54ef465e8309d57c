using Draverio.Common.CAD.Shapes;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// 経路に沿った物体を提供するインターフェースです。
    /// </summary>
    public interface ICADRoutedObject : INotifyPropertyChanged, ICADRouteEdge
    {
        /// <summary>
        /// 経路に沿った方法のID。
        /// </summary>
        int ID { get; }

        /// <summary>
        /// 成分元ルートを取得します。
        /// </summary>
        ICADRoute Parent { get; }

        /// <summary>
        /// 物体を取得します。
        /// </summary>
        ICADObject Object { get; }

        /// <summary>
        /// 前に通る経路への参照を取得します。
        /// </summary>
        ICADRoutedObject Previous { get; }

        /// <summary>
        /// 次に通る経路への参照を取得します。
        /// </summary>
        ICADRoutedObject Next { get; }

        /// <summary>
        /// 手動動作方法リストを取得します。
        /// </summary>
        IList<ICADRouteManuInfo> ManuInfos { get; }

        /// <summary>
        /// This gives a display text for this routed object. The text is not an identifier, so use
        /// ID for lookups.
        /// </summary>
        string ToShowString();
    }
}
