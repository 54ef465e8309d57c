namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// [枚举]打开工程时的提示码
    /// </summary>
    public enum Enum_OpeningNoticeDialog
    {
        /// <summary>
        /// 正常
        /// </summary>
        None = 0,

        /// <summary>
        /// 低版本
        /// </summary>
        LowerVersion = 1,

        /// <summary>
        /// 高版本
        /// </summary>
        LaterVersion = 2,

        /// <summary>
        /// 密码
        /// </summary>
        Password = 4,

        /// <summary>
        /// The values are distinct powers of two, so several notices can be combined into one value
        /// and None (0) means no notice.
        /// </summary>
        LicenseInvalid = 8,

        /// <summary>
        /// 密码错误
        /// </summary>
        PCKeyCodeNotMatch = 16,

        /// <summary>
        /// 梯形图密码
        /// </summary>
        MainProgramLadderPassword = 32,
    }
}
