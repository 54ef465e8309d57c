/*
 * Four status values, from Initial, the default at zero, to Finished.
 */
namespace Draverio.Core.DirectlyAsse.Machines
{
    public enum Enum_DAMachineCodeStatus
    {
        // 初始化
        Initial ,

        // 不允许链接
        NotAccepted ,

        // 等待再链接
        WaitForRelink ,

        // 已完成
        Finished ,
    }
}
