namespace Draverio.Common.CAD.Shapes.Commands
{
    /// <summary>
    /// CADの物体を追加するフローコマンドの機能を提供するインターフェースです。
    /// </summary>
    public interface ICADAddObject : ICADCommand
    {
        /// <summary>
        /// 対象物を取得します。
        /// </summary>
        ICADObject Target { get; }
    }
}
