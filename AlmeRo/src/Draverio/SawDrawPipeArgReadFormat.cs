using System;

namespace Draverio
{
    /// <summary>
    /// 用于描述从宿主程序接收到的命令。
    /// </summary>
    public enum SawDrawPipeArgReadFormat
    {
        /// <summary>
        /// 参数格式为：
        /// [4位32整形数字(LittleEndian)EventArgs长度] [变长数据(EventArgs)]
        /// 指示后续数据包长，即EventArgs长度。
        /// 变长数据：
        /// 如果EventArgs长度为0，则没有任何数据；
        /// 如果EventArgs长度不为0，则是一个字符串，它是序列化后的结果。
        /// 不为0的情况下，EventArgs是使用JsonConvert.SeriazlizeObject(obj)序列化为字符串的。
        /// </summary>
        Size4AndString = 0x0,
        /// <summary>
        /// 参数格式为：
        /// [1位BOOL类型EventArgs有效位][4位32整型数字(LittleEndian)EventArgs长度][变长数据（EventArgs)]
        /// 指示后续数据包长，即EventArgs长度。
        /// 变长数：
        /// 如果EventArgs有效位为0，则没有任何数据；
        /// 否则认为它是一个字符串，它是序列化后的结果，
        /// 只有字符串长度为0才可以写入。
        /// EventArgs是使用JsonConvert.SeriazlizeObject(obj)序列化为字符串的。
        /// </summary>
        NullOrSize4AndString = 0x1
    }
}
