namespace Draverio.UDVs.Interfaces.Robots.Features {
    /// <summary>作为切刀的机能：带有它的部件在路径仿真中切削材料。</summary>
    public interface IRobotKnife : IRobotFeature {
    }
}
