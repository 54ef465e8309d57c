namespace Draverio.View.Programs.FBDs
{
    using System.Collections.Generic;
    using Draverio.Common.Programs.FBDs;

    /// <summary>
    /// <see cref="IFbdBoolFlowViewer" />インターフェースの実装クラスです。
    /// </summary>
    public class FbdBoolFlowViewer : IFbdBoolFlowViewer
    {
        #region Net2Viewers

        /// <summary>
        /// プログラムのネットに対する実行時の値ビューを取得します。
        /// </summary>
        public Dictionary<IFbdNet, FbdNetBoolFlowViewer> Net2Viewers
        {
            // The live dictionary is returned. Entries added through it skip Initialize, which the
            // indexer and NoticeChange always call before adding.
            get
            {
                return this.net2viewers;
            }
        }
        #endregion
        /// <summary>
        /// ネットワークの指定したセルのプロパティを取得、または実装先に設定をします。
        /// </summary>
        /// <param name="net">
        /// ネットワークを指定します。
        /// </param>
        /// <param name="x">
        /// X 座標を指定します。
        /// </param>
        /// <param name="y">
        /// Y 座標を指定します。
        /// </param>
        public FbdNetCellBoolFlow this[IFbdNet net, int x, int y]
        {
            get
            {
                // A null net yields the default value without creating a viewer.
                if (net == null)
                {
                    return default(FbdNetCellBoolFlow);
                }

                FbdNetBoolFlowViewer flow = null;
                // Viewers are created on first use. Initialize runs before the Add, so if it
                // throws, nothing is stored and the next read tries again.
                if (this.net2viewers.TryGetValue(net, out flow) == false)
                {
                    flow = new FbdNetBoolFlowViewer(this, net);
                    flow.Initialize();
                    this.net2viewers.Add(net, flow);
                }

                return flow[x, y];
            }
        }

        /// <summary>
        /// 変更があったことを通知をします。
        /// </summary>
        /// <param name="net">
        /// ベースとなるネットを指定します。
        /// </param>
        /// <param name="x">
        /// 変更がかかった X 座標を指定します。
        /// </param>
        /// <param name="y">
        /// 変更がかかった Y 座標を指定します。
        /// </param>
        public void NoticeChange(IFbdNet net, int x, int y)
        {
            // Unlike the indexer, there is no null check here. A null net makes TryGetValue throw
            // ArgumentNullException.
            FbdNetBoolFlowViewer flow = null;
            if (this.net2viewers.TryGetValue(net, out flow) == false)
            {
                flow = new FbdNetBoolFlowViewer(this, net);
                flow.Initialize();
                this.net2viewers.Add(net, flow);
            }
            flow.NoticeChange(x, y);
        }

        /// <summary>
        /// 実装先の保存データをすべて削除をします。
        /// </summary>
        public void Clear()
        {
            // Every viewer is disposed before the dictionary is emptied. The next read or notice
            // for a net builds a fresh one.
            foreach (var item in this.net2viewers.Values)
            {
                item.Dispose();
            }
            this.net2viewers.Clear();
        }

        #region FlowChanged

        /// <summary>
        /// ネットワークのあるセルのプロパティに変更があったことを通知するイベントを表現します。
        /// </summary>
        public event FbdNetCellBoolFlowChangedEventHandler FlowChanged;

        /// <summary>
        /// ネットワークのあるセルのプロパティに変更があったことを通知します。
        /// </summary>
        /// <param name="net">
        /// ベースとなるネットを指定します。
        /// </param>
        /// <param name="x">
        /// 変更がかかった X 座標を指定します。
        /// </param>
        /// <param name="y">
        /// 変更がかかった Y 座標を指定します。
        /// </param>
        internal void IvFlowChanged(IFbdNet net, int x, int y)
        {
            // With no subscribers, the event arguments are never created.
            this.FlowChanged?.Invoke(this, new FbdNetCellBoolFlowChangedEventArgs(net, x, y));
        }
        #endregion
        /// <summary>
        /// プログラムのネットに対する実行時の値を記憶するコレクションを表現します。
        /// </summary>
        private Dictionary<IFbdNet, FbdNetBoolFlowViewer> net2viewers = new Dictionary<IFbdNet, FbdNetBoolFlowViewer>();
    }
}
