namespace Draverio.Common.CAD.Shapes
{
    /// <summary>
    /// CADの物体に付属する情報を提供するインターフェースです。ICADArgument.CreateObjectArgument で作成します。
    /// </summary>
    public interface ICADObjectArgument
    {
    }
}
