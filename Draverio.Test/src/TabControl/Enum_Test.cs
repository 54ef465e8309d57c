namespace Draverio.Test.TabControl {
    /// <summary>
    /// 仅作测试使用的枚举类型
    /// </summary>
    public enum Enum_Test {

        /// <summary>
        /// 测试用
        /// </summary>
        Enum0,
        /// <summary>
        /// 测试用
        /// </summary>
        Enum1,
        /// <summary>
        /// 测试用
        /// </summary>
        Enum2,

    }
}
