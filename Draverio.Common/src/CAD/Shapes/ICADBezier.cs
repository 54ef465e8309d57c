using Draverio.Common.Maths.Geometries;
using System.Collections.Generic;

namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADのBezierの機能を提供するインターフェースです。
    /// </summary>
    public interface ICADBezier : ICADObject
    {
        /// <summary>
        /// 物体を補助する物体を取得します。
        /// </summary>
        ICADObject AuxiliaryLine { get; }

        /// <summary>
        /// 制御リストを取得します。
        /// </summary>
        IList<PointF> ControlPoints { get; }

        /// <summary>
        /// 指定の制御点を追加します。
        /// </summary>
        /// <param name="p">制御点。</param>
        void AddControlPoint(PointF p);

        /// <summary>
        /// 指定の制御点を削除します。
        /// </summary>
        /// <param name="i">位置。</param>
        void RemoveControlPoint(int i);

        /// <summary>
        /// 指定の制御点を更新します。
        /// </summary>
        /// <param name="i">位置。</param>
        /// <param name="p">制御点。</param>
        void SetControlPoint(int i, PointF p);

        /// <summary>
        /// 制御点が変更されたときのイベントを発火します。
        /// </summary>
        void InvokeControlPointChanged();

        /// <summary>
        /// 制御点が変更されると送られてくる事件です。
        /// </summary>
        event System.Collections.Specialized.NotifyCollectionChangedEventHandler ControlPointsChanged;
    }
}
