using Draverio.Common.Collection;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths;
using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IEditingShape = Draverio.Common.CAD.Shapes.ICADObject;

namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADの物体の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADObject : IDisposable, INotifyPropertyChanging, INotifyPropertyChanged, IComparable<ICADObject>
    {
        /// <summary>
        /// 種類の名前を取得します。
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 始点を取得し、または設定します。
        /// CanExecute, Execute, StackExecuteを経由してください。
        /// </summary>
        PointF StartPoint { get; set; }

        /// <summary>
        /// 終点を取得し、または設定します。
        /// CanExecute, Execute, StackExecuteを経由してください。
        /// </summary>
        PointF EndPoint { get; set; }

        /// <summary>
        /// 始方向を取得し、または設定します。
        /// CanExecute, Execute, StackExecuteを経由してください。
        /// </summary>
        VectorF StartDirection { get; set; }

        /// <summary>
        /// 終方向を取得し、または設定します。
        /// CanExecute, Execute, StackExecuteを経由してください。
        /// </summary>
        VectorF EndDirection { get; set; }

        /// <summary>
        /// 長さを取得します。
        /// </summary>
        double Length { get; }

        /// <summary>
        /// レイヤーを取得し、または設定します。
        /// </summary>
        ICADLayer Layer { get; set; }

        /// <summary>
        /// 境界を取得します。
        /// </summary>
        RectF Bounds { get; }

        /// <summary>
        /// 結合リストを取得します。
        /// </summary>
        ICADSequence Sequence { get; }

        /// <summary>
        /// 結合リストから見た自分の位置を取得します。
        /// </summary>
        int IndexOfSequence { get; }

        /// <summary>
        /// 先行表示の物体を取得し、または設定します。
        /// </summary>
        ICADRoutePreviewObject RoutePreview { get; set; }

        /// <summary>
        /// 経路の履歴を取得し、または設定します。
        /// </summary>
        ICADRoutedObject RouteHistory { get; set; }

        /// <summary>
        /// 変更保留状態を取得し、または設定します。
        /// </summary>
        bool IsFrozen { get; set; }

        /// <summary>
        /// 変更禁止情報置換状態を取得し、または設定します。
        /// </summary>
        bool IsTransforming { get; set; }

        /// <summary>
        /// 付属情報を取得し、または設定します。
        /// </summary>
        ICADObjectArgument Argument { get; set; }

        /// <summary>
        /// 指定の点から当該距離に進んだ位置を求め、求めます。
        /// </summary>
        /// <param name="dist">距離。</param>
        /// <returns>位置。</returns>
        PointF GetPointOfDist(double dist);

        /// <summary>
        /// 指定のXで達成できる全てのタイミングでのXを求め、列挙します。
        /// </summary>
        /// <param name="x">目標底値。</param>
        /// <returns>全てのXがxになるタイミングにおける位置列挙子。</returns>
        IEnumerable<PointF> GetPointsOfX(float x);

        /// <summary>
        /// 指定のYで達成できる全てのタイミングでのXを求め、列挙します。
        /// </summary>
        /// <param name="y">目標底値。</param>
        /// <returns>全てのYがyになるタイミングにおける位置列挙子。</returns>
        IEnumerable<PointF> GetPointsOfY(float y);

        /// <summary>
        /// テーブルプロパティを列挙して、返します。
        /// </summary>
        /// <param name="cad">CAD本体。</param>
        /// <returns>プロパティリスト。</returns>
        IEnumerable<ICADChangeProperty> GetTableProperties(ICAD cad);

        /// <summary>
        /// マウス操作を列挙して、返します。
        /// </summary>
        /// <param name="cad">CAD本体。</param>
        /// <returns>操作リスト。</returns>
        IEnumerable<ICADMouseAction> GetMouseEnabledActions(ICAD cad);

        /// <summary>
        /// 編集時の補助線を列挙して、返します。
        /// </summary>
        /// <returns>補助リスト。</returns>
        IEnumerable<IEditingShape> GetEditingAuxiliaries();

        /// <summary>
        /// このオブジェクトと同じ状態の物体を作成し、返します。
        /// ただし、物体ビルド者の相違に伴い、ID,状態が異なる場合があります。
        /// </summary>
        /// <returns>オブジェクト。</returns>
        ICADObject Clone();

        /// <summary>
        /// このオブジェクトの情報を強制的に書き換えます。
        /// </summary>
        /// <param name="that">同種の物体インスタンス。</param>
        void Load(ICADObject that);
    }
}
