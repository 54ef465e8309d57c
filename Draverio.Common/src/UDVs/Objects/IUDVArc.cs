namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV circle
    /// 
    /// UDV 圆
    /// </summary>
    public interface IUDVArc : IUDVShape
    {
        /// <summary>
        /// X of Center
        /// 
        /// 中心点的横坐标
        /// </summary>
        IUDVValue<float> CX { get; set; }
        
        /// <summary>
        /// Y of Center
        /// 
        /// 中心点的纵坐标
        /// </summary>
        IUDVValue<float> CY { get; set; }

        /// <summary>
        /// Horizontal radius
        /// 
        /// 水平半径
        /// </summary>
        IUDVValue<float> RX { get; set; }

        /// <summary>
        /// Vertical radius
        /// 
        /// 垂直半径
        /// </summary>
        IUDVValue<float> RY { get; set; }

        /// <summary>
        /// Start angle
        /// 
        /// 起始角度
        /// </summary>
        IUDVValue<float> StartAngle { get; set; }

        /// <summary>
        /// End angle
        /// 
        /// 终止角度
        /// </summary>
        IUDVValue<float> EndAngle { get; set; }
    }
}
