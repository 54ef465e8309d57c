/*
 * Supplies HMIPackage with three ASCII byte arrays, built once from the string constants. The
 * command bytes are written after the HMI prefix, and a reply counts as success when it begins
 * with the success bytes. Each getter returns the shared static array itself, so changing its
 * contents would affect every instance and every later frame.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using System.Text;

namespace Draverio.Comm.Commands.Tools
{
    public class SwitchUsb2PlcPackage : HMIPackage
    {
        /// <summary>
        /// 命令
        /// </summary>
        public const string CommandText = "norrotorv3.4skusbchange123456789a";
        /// <summary>
        /// 成功
        /// </summary>
        public const string SuccessText = "norrotorv3.4usbsuccess123456789ab";
        /// <summary>
        /// 失败
        /// </summary>
        public const string FailedText = "norrotorv3.4usbfail123456789abcde";
        /// <summary>
        /// 命令数据
        /// </summary>
        public readonly static byte[] CommandData = Encoding.ASCII.GetBytes(CommandText);
        /// <summary>
        /// 成功数据
        /// </summary>
        public readonly static byte[] SuccessData = Encoding.ASCII.GetBytes(SuccessText);
        /// <summary>
        /// 失败数据
        /// </summary>
        public readonly static byte[] FailedData = Encoding.ASCII.GetBytes(FailedText);

        /// <summary>
        /// Returned as is; WriteIn rejects it only if it is longer than the space after the prefix.
        /// </summary>
        protected override byte[] GetWriteInData()
        {
            return CommandData;
        }

        protected override byte[] GetReadInSuccessData()
        {
            return SuccessData;
        }

        protected override byte[] GetReadInFailedData()
        {
            return FailedData;
        }
    }
}
