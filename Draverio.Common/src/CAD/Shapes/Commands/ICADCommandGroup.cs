using System.Collections.Generic;

namespace Draverio.Common.CAD.Shapes.Commands
{
    /// <summary>
    /// CADのフローコマンドの功績を束ねて実行するインターフェースです。
    /// </summary>
    public interface ICADCommandGroup : ICADCommand
    {
        /// <summary>
        /// 管理対象のコマンドリストを取得します。
        /// </summary>
        IList<ICADCommand> Items { get; }
    }
}
