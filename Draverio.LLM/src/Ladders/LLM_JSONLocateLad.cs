/*
 * Implements ILLM_JSONLocateLad by storing one ILadNet, the network this location lies in, behind
 * a plain read/write Network property.
 */
using Draverio.Common.LLM.Ladders;
using Draverio.Common.Programs.Ladders;

namespace Draverio.LLM.Ladders
{
    public class LLM_JSONLocateLad : ILLM_JSONLocateLad
    {
        /// <summary>
        /// 本定位所在的梯形图
        /// </summary>
        ILadNet network;
        /// <summary>
        /// 本定位所在的梯形图
        /// </summary>
        public ILadNet Network { get => network; set => network = value; }
    }
}
