namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV G code value
    /// 
    /// UDV G 代码值
    /// </summary>
    public interface IUDVGCodeValue : IUDVValue<double>
    {
        /// <summary>
        /// The variable's name in G code
        /// 
        /// G代码中的变量的名称
        /// </summary>
        string VariableName { get; set; }

        /// <summary>
        /// The target object, use to clearify which player is he from
        /// 
        /// 目标对象，用于指定其所属的执行器
        /// </summary>
        string TargetObjectName { get; set; }
    }
}
