namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路の無切削の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADNoneKnife : ICADManuKnife
    {
    }
}
