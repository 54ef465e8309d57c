using System;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDV 条件种类
    /// </summary>
    public enum Enum_UDVConditionType
    {
        /// <summary>
        /// 无条件
        /// </summary>
        None,

        /// <summary>
        /// 数值正负判断
        /// </summary>
        ValueCompare,

        /// <summary>
        /// Bit 控制
        /// </summary>
        BitControl,

        /// <summary>
        /// 自定义
        /// </summary>
        Free,

        /// <summary>
        /// 自动
        /// </summary>
        Auto,
    }

    /// <summary>
    /// UDV 数据类型
    /// </summary>
    public enum Enum_UDVDataType
    {
        /// <summary>
        /// 布尔值
        /// </summary>
        Boolean,

        /// <summary>
        /// Byte, SByte, BCD2
        /// </summary>
        SignedByte,

        /// <summary>
        /// Short, Ushort, BCD4
        /// </summary>
        Short,

        /// <summary>
        /// Int
        /// </summary>
        Int,

        /// <summary>
        /// Long
        /// </summary>
        Long,

        /// <summary>
        /// Byte
        /// </summary>
        Byte,

        /// <summary>
        /// Ushort, BCD4
        /// </summary>
        UnsignedShort,

        /// <summary>
        /// UInt
        /// </summary>
        UnsignedInt,

        /// <summary>
        /// ULong
        /// </summary>
        UnsignedLong,

        /// <summary>
        /// BCD4
        /// </summary>
        BcdShort,

        /// <summary>
        /// BCD8
        /// </summary>
        BcdInt,

        /// <summary>
        /// Float
        /// </summary>
        Float,

        /// <summary>
        /// Double
        /// </summary>
        Double,

        /// <summary>
        /// Char
        /// </summary>
        Char,

        /// <summary>
        /// String
        /// </summary>
        String,
    }

    /// <summary>
    /// UDV 动作类型
    /// </summary>
    public enum Enum_UDVActionType
    {
        /// <summary>
        /// 弹出备注(不支持)
        /// </summary>
        ActionSp,

        /// <summary>
        /// 修改数值
        /// </summary>
        SetValue,

        /// <summary>
        /// 数值显示(不支持)
        /// </summary>
        SetValueSp,

        /// <summary>
        /// 脚本
        /// </summary>
        Script,

        /// <summary>
        /// 插件命令
        /// </summary>
        PluginCommand,
    }

    /// <summary>
    /// UDV 源类型
    /// </summary>
    public enum Enum_UDVSourceType
    {
        /// <summary>
        /// 常量
        /// </summary>
        Const,

        /// <summary>
        /// PLC数值
        /// </summary>
        PlcValue,

        /// <summary>
        /// GCode 变量
        /// </summary>
        GCodeVariable,

        /// <summary>
        /// 表达式
        /// </summary>
        Expression,

        /// <summary>
        /// 脚本
        /// </summary>
        Script,

        /// <summary>
        /// 插件对象成员
        /// </summary>
        PluginObjectMember,
    }

    /// <summary>
    /// Bit 触发操作
    /// </summary>
    public enum Enum_UDVBitTriggerOperation
    {
        /// <summary>
        /// 无操作
        /// </summary>
        None,

        /// <summary>
        /// Bit 置位
        /// </summary>
        Set,

        /// <summary>
        /// Bit 复位
        /// </summary>
        Reset,

        /// <summary>
        /// Bit 点动
        /// </summary>
        Jog,

        /// <summary>
        /// Bit 交替控制
        /// </summary>
        Alternative,
    }

    /// <summary>
    /// Word 触发操作
    /// </summary>
    public enum Enum_UDVWordTriggerOperation
    {
        /// <summary>
        /// 无操作
        /// </summary>
        None,

        /// <summary>
        /// 设置常量
        /// </summary>
        SetConst,

        /// <summary>
        /// 打开数字板
        /// </summary>
        OpenDigitBoard,

        /// <summary>
        /// 密码板
        /// </summary>
        OpenPasswordBox,

        /// <summary>
        /// 递增
        /// </summary>
        Increase,

        /// <summary>
        /// 递减
        /// </summary>
        Decrease,
    }

    /// <summary>
    /// UDV 选择器种类
    /// </summary>
    public enum Enum_UDVSelectorType
    {
        /// <summary>
        /// 无
        /// </summary>
        None,

        /// <summary>
        /// Word 选择器
        /// </summary>
        WordControl,

        /// <summary>
        /// Bit 选择器
        /// </summary>
        BitControl,
    }

    /// <summary>
    /// UDV Bit 设置模式
    /// </summary>
    public enum Enum_UDVSelectorBitSetMode
    {
        /// <summary>
        /// 设置
        /// </summary>
        Set,

        /// <summary>
        /// 重置
        /// </summary>
        Reset,
    }

    /// <summary>
    /// UDV 布尔源类型
    /// </summary>
    public enum Enum_UDVBoolSourceType
    {
        /// <summary>
        /// 常量
        /// </summary>
        Const,

        /// <summary>
        /// PLC数值
        /// </summary>
        PlcValue,

        /// <summary>
        /// 比较器
        /// </summary>
        Compare,

        /// <summary>
        /// 权限角色
        /// </summary>
        Privilige,

        /// <summary>
        /// 脚本
        /// </summary>
        Script,

        /// <summary>
        /// 插件对象成员
        /// </summary>
        PluginObjectMember,
    }

    /// <summary>
    /// UDV 内容类型
    /// </summary>
    public enum Enum_UDVContentType
    {
        /// <summary>
        /// 文本
        /// </summary>
        Text,

        /// <summary>
        /// 图片
        /// </summary>
        Image,
    }

    /// <summary>
    /// UDV 展现类型
    /// </summary>
    public enum Enum_UDVShowType
    {
        /// <summary>
        /// 2进制 8bit
        /// </summary>
        ShortBase2,

        /// <summary>
        /// 8进制 8bit
        /// </summary>
        ShortBase8,

        /// <summary>
        /// 10进制 8bit
        /// </summary>
        ShortBase10,

        /// <summary>
        /// 16进制 8bit
        /// </summary>
        ShortBase16,
    
        /// <summary>
        /// 2进制 32bit
        /// </summary>
        IntBase2,

        /// <summary>
        /// 8进制 32bit
        /// </summary>
        IntBase8,

        /// <summary>
        /// 10进制 32bit
        /// </summary>
        IntBase10,

        /// <summary>
        /// 16进制 32bit
        /// </summary>
        IntBase16,
    }
}
