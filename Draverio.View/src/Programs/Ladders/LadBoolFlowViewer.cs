/*
 * Keeps one boolean flow viewer per ladder net and forwards cell lookups and change notices to it;
 * each viewer is created and initialized on the first read or change notice for its net. Each
 * per-net viewer gets this instance at construction, and IvFlowChanged turns cell changes into the
 * public FlowChanged event with the net and cell coordinates. Clear disposes every viewer and
 * empties the map.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.Programs.Ladders
{
    public class LadBoolFlowViewer : ILadBoolFlowViewer
    {
        private Dictionary<ILadNet, LadNetBoolFlowViewer> net2viewers = new Dictionary<ILadNet, LadNetBoolFlowViewer>();
        public Dictionary<ILadNet, LadNetBoolFlowViewer> Net2Viewers => this.net2viewers;

        public LadNetCellBoolFlow this[ILadNet net, int x, int y]
        {
            get
            {
                // A null net yields the default cell value without creating a viewer.
                if (net == null)
                    return default(LadNetCellBoolFlow);
                LadNetBoolFlowViewer ivs = null;
                if (!this.net2viewers.TryGetValue(net, out ivs))
                {
                    ivs = new LadNetBoolFlowViewer(this, net);
                    // The viewer is initialized before it is stored, so the map only ever holds
                    // initialized viewers.
                    ivs.Initialize();
                    this.net2viewers.Add(net, ivs);
                }
                return ivs[x, y];
            }
        }

        public void NoticeChange(ILadNet net, int x, int y)
        {
            LadNetBoolFlowViewer ivs = null;
            if (!this.net2viewers.TryGetValue(net, out ivs))
            {
                ivs = new LadNetBoolFlowViewer(this, net);
                ivs.Initialize();
                this.net2viewers.Add(net, ivs);
            }
            ivs.NoticeChange(x, y);
        }

        public void Clear()
        {
            foreach (var iv in this.net2viewers.Values)
            {
                iv.Dispose();
            }
            this.net2viewers.Clear();
        }
        #region 事件
        public event LadNetCellBoolFlowChangedEventHandler FlowChanged;
        internal void IvFlowChanged(ILadNet net, int x, int y)
        {
            this.FlowChanged?.Invoke(this, new LadNetCellBoolFlowChangedEventArgs(net, x, y));
        }
        #endregion
    }
}
