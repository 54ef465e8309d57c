using Draverio.Common.Collection;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.Maths.Geometries;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADの軌道情報を提供するインターフェースです。
    /// </summary>
    public interface ICADRoute : IQObserveList<ICADRoutedObject>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>
        /// 手動動作方法リストを取得します。
        /// </summary>
        IList<ICADRouteManuInfo> ManuInfos { get; }

        /// <summary>
        /// 閉路状態を取得します。
        /// </summary>
        bool Closed { get; }

        /// <summary>
        /// 完結状態を取得します。
        /// </summary>
        bool Completed { get; }

        /// <summary>
        /// 観察者への通知状態を取得し、または設定します。
        /// </summary>
        bool IsObserveFrozen { get; set; }

        /// <summary>
        /// 名前を取得し、または設定します。
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// 付属情報を取得し、または設定します。
        /// </summary>
        ICADArgument Argument { get; set; }


        /// <summary>
        /// 指定の物体から当経路に含まれている経路情報を取得します。
        /// </summary>
        /// <param name="obj">物体。</param>
        /// <returns>経路。</returns>
        ICADRoutedObject GetRouteFromObject(ICADObject obj);

        /// <summary>
        /// 当経路に含まれてる物体が囲む面積を取得します。
        /// </summary>
        /// <param name="accuracy">測量精度。</param>
        /// <param name="dir">廻る方向：false-時計回り。</param>
        /// <returns>面積。</returns>
        double GetArea(double accuracy, out bool dir);

        /// <summary>
        /// 加工シュミレータ用物体を作成します。
        /// </summary>
        /// <returns>同名当経路の動作回復物体。</returns>
        ICADRoute GetOutline(double r, double accuracy, MatrixF transform);

        /// <summary>
        /// 当経路を初期化する動作列を作成し、返します。
        /// </summary>
        /// <param name="accuracy">補正点ごとの進み誤差。</param>
        /// <returns>動作列。</returns>
        IGModel2DBuilderFromCAD CreateBuilder(double accuracy);
    }
}
