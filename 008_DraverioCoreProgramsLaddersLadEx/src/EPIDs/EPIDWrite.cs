using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.Ladders.LadExs.EPIDs
{
    /// <summary>
    /// EPID書き込みデータ
    /// </summary>
    public class EPIDWrite : Common.Programs.Ladders.ILadExWrite
    {

        /// <summary>
        /// 親
        /// </summary>
        public EPIDItem Parent { get => parent; }
        private EPIDItem parent;

        /// <summary>
        /// 格納庫
        /// </summary>
        public IValStore Store => ((IMonitorViewportElement)parent.VM_ArgStart).Store;

        /// <summary>
        /// 格納目カウント
        /// </summary>
        public int StoreOffset { get => 0; }

        /// <summary>
        /// データ
        /// </summary>
        public byte[] Data => data;
        private byte[] data;

    }
}
