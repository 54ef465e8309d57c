namespace Draverio.Common.CAD.Routes
{
    /// <summary>
    /// CADのルート経路の単一動作 (入出力、遅延、独自、参照) の機能を提供するインターフェースです。
    /// </summary>
    public interface ICADSingleAction : ICADManuAction
    {
    }

}
