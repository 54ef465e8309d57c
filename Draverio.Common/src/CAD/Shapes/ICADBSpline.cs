using System.Collections;
using System.Collections.Generic;
using Draverio.Common.Maths.Geometries;

namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADのBスパインの機能を提供するインターフェースです。
    /// </summary>
    public interface ICADBSpline : ICADObject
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
        /// フラグを取得し、または設定します。
        /// </summary>
        Enum_CADBSplineFlag Flag { get; set; }

        /// <summary>
        /// 制御点リストにフィットするか取得し、または設定します。
        /// </summary>
        bool FitToControlPoints { get; set; }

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
