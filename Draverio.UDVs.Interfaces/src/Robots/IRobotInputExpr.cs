namespace Draverio.UDVs.Interfaces.Robots {
    /// <summary>轴的输入值本身（表达式中的自变量）。</summary>
    public interface IRobotInputExpr : IRobotValueExpr {
    }
}
