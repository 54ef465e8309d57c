/*
 * Two enums describe a block: its kind, and a set of flags whose values are distinct powers of
 * two, so they combine with bitwise OR.
 */
namespace Draverio.Core.DirectlyAsse.STLs
{
    public enum Enum_DAStlBlock
    {
        // 槽，非法
        Empty ,

        // 单独某梯形逻辑
        One ,

        // 梯形逻辑集合，这也包括STL算式
        Collection ,
    }

    public enum Enum_DAStlBlock_Flags
    {
        /// <summary>
        /// None is zero, so a value with no flags set equals None; test one flag with (value &amp;
        /// flag) != 0.
        /// </summary>
        None = 0 ,

        // 输入逻辑，支持O型桥与输出
        InputLogic = 1 ,

        // 输出逻辑，支持I型桥与输出，一般全部输出为 JN或 JP
        OutputLogic = 2 ,

        // 输入值逻辑，支持转换值命令
        InputConvert = 4 ,

        // 储存寄存器，说明栈第一个内容立刻保存到非当前用途寄存器
        GlobalSave = 8 ,

        // 左端，栈0内容为左端，栈1内容为右端
        Leftside = 16 ,

        // 含有STL含有数学寄存器
        ContainsMathmaticRegister = 32 ,

        // 含有STL含有移位寄存器
        ContainsShiftRegister = 64 ,

        // 采用上升沿输出，仅当条件满足才输出
        OutputWithRisingEdge = 128 ,

        // 仅当条件不满足时复位
        ResetWhileConditionFalse = 256 ,
    }
}
