using System.Windows;

namespace Draverio.UDVs.Interfaces.Robots.Features {
    /// <summary>ロボットの機能を用意するためのインターフェイスです。</summary>
    public interface IRobotFeature {

        /// <summary>当機能の種類名</summary>
        string TypeName { get; }

    }
}
