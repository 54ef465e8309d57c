namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV special actions enum
    /// 
    /// UDV 特殊操作枚举
    /// </summary>
    public enum Enum_UDVActionSp
    {
        /// <summary>
        /// Special actions a button can invoke; Args carries what each needs, such as the target
        /// screen.
        /// </summary>
        Exit,
        Restart,
        Minimize,
        ShowScreen,
        CloseScreen,
        CloseAndShowScreen,
        ShowWindow,
        CloseWindow,
        CloseAndShowWindow,
        /// <summary>
        /// The function button's action: shows the company logo; takes no arguments.
        /// </summary>
        CompanyLogo,
    }
}
