namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADのテクストの機能を提供するインターフェースです。
    /// </summary>
    public interface ICADText : ICADPointMap
    {
        /// <summary>
        /// テクストを取得し、または設定します。
        /// </summary>
        string Text { get; set; }
    }
}
