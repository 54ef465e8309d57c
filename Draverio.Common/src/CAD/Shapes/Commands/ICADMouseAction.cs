using Draverio.Common.CAD.Routes;
using Draverio.Common.Maths.Geometries;
using System.Collections.Generic;

namespace Draverio.Common.CAD.Shapes.Commands
{
    /// <summary>
    /// CADのマウス操作機能を提供するインターフェースです。
    /// </summary>
    public interface ICADMouseAction
    {
        /// <summary>
        /// 点を取得します。
        /// </summary>
        PointF Point { get; }

        /// <summary>
        /// ベクトルを取得します。
        /// </summary>
        VectorF Vector { get; }

        /// <summary>
        /// 矢印か取得します。
        /// </summary>
        bool Arrow { get; }

        /// <summary>
        /// 実行するコマンドを取得します。
        /// </summary>
        ICADCommand Command { get; }

        /// <summary>
        /// 動作のターゲットを取得します。
        /// </summary>
        ICADObject Target { get; }
    }

    /// <summary>
    /// 指定の物体をCADから削除するコマンドの機能を提供するインターフェースです。
    /// </summary>
    public interface ICADRemoveObject
    {
        /// <summary>
        /// 対象物を取得します。
        /// </summary>
        ICADObject Target { get; }
    }

    /// <summary>
    /// 指定の物体リストをCADから削除するコマンドの機能を提供するインターフェースです。
    /// </summary>
    public interface ICADRemoveObjectList
    {
        /// <summary>
        /// 対象物を取得します。
        /// </summary>
        IList<ICADObject> Items { get; }
    }
}
