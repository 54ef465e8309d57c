namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV check box
    /// 
    /// UDV 复选框
    /// </summary>
    public interface IUDVCheckBox : IUDVContentControl
    {
        /// <summary>
        /// Value setter, OR value getter
        /// 
        /// 值超作器，或者说为值的读取器
        /// </summary>
        IUDVValue<bool> Value { get; set; }
    }
}
