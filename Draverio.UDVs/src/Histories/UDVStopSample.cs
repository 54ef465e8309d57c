/*
 * Marks a sampling stop point as a history full-handle that carries no data of its own, so
 * copying, saving and loading all do nothing.
 */
using Draverio.Common.UDVs.Histories;
using System.Xml.Linq;

namespace Draverio.UDVs.Histories
{
    /// <summary>
    /// 采样停顿点
    /// </summary>
    public class UDVStopSample : UDVHistoryFullHandle, IUDVStopSample
    {
        public override string XName { get { return "UDVStopSample"; } }


        public override void Load(IUDVHistoryFullHandle that)
        {

        }

        public override void Save(XElement xe)
        {

        }

        public override void Load(XElement xe)
        {

        }
    }
}
