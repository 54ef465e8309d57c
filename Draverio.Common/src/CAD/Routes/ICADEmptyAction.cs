namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路の無動作動作の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADEmptyAction : ICADManuAction
    {
    }

}
