/*
 * Declares a bus master whose slave configurations are exposed read-only as an enumeration. They
 * are changed through Add, Remove and Clear, and SlavesChanged raises collection-change
 * notifications.
 */
using System.Collections.Generic;
using System.Collections.Specialized;


namespace Draverio.Common.MotionControls.Bus
{
  public interface IMasterConfig : IConfigBase
  {
    #region [Property]
    IEnumerable<ISlaveConfig> Slaves { get; }
    #endregion

    #region [Event]
    event NotifyCollectionChangedEventHandler SlavesChanged;
    #endregion

    #region [Method]
    void Add(ISlaveConfig slave);
    void Remove(ISlaveConfig slave);
    void Clear();
    #endregion
  }
}
