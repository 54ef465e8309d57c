using Draverio.Common.CAD.Shapes;

namespace Draverio.Common.CAD.Shapes.Commands
{
    /// <summary>
    /// CADのフローコマンドの機能を提供するインターフェースです。
    /// </summary>
    public interface ICADCommand
    {
        /// <summary>
        /// 管理対象のCAD本体を取得します。
        /// </summary>
        ICAD CAD { get; }

        /// <summary>
        /// 元に戻します。
        /// </summary>
        void Undo();

        /// <summary>
        /// やり直しを実行します。
        /// </summary>
        void Redo();
    }
}
