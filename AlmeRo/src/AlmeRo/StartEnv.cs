namespace AlmeRo
{
    /// <summary>
    /// Others is zero, so a default or unset value reads as Others. The other members take their
    /// values from declaration order, so reordering them changes their numbers.
    /// </summary>
    public enum StartEnv
    {
        /// <summary>
        /// 由其他方式直接启动，不带有含义的任何值
        /// </summary>
        Others = 0,
        /// <summary>
        /// 由SamDrawStd.exe启动。
        /// </summary>
        Debugger,
        /// <summary>
        /// 由SamTools.exe启动。
        /// </summary>
        SaTool,
        /// <summary>
        /// 又ksMitarixTools.exe启动。
        /// </summary>
        SkTool,
    }
}
