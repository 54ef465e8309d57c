using System.Collections.Generic;

namespace Draverio.Common.CAD.Shapes.Commands
{
    /// <summary>
    /// CADの物体リストを追加するフローコマンドの機能を提供するインターフェースです。
    /// </summary>
    public interface ICADAddObjectList : ICADCommand
    {
        /// <summary>
        /// 対象物を取得します。
        /// </summary>
        IList<ICADObject> Items { get; }
    }
}
