/*
 * Declares the EtherCAT master configuration. It combines the slave list from IMasterConfig with
 * sync cycle, delay and comment settings. It also carries monitoring data: link and controller
 * status, lost and error counts, a slave count and slave status wrappers.
 */
using System.Collections.Generic;
using Draverio.Common.MotionControls.Parser.ESI.ESC;
using Draverio.Common.MotionControls.Bus.Wrappers;

namespace Draverio.Common.MotionControls.Bus
{
  public interface IEtherCatConfig : IConfigBase, IMasterConfig
  {
    #region [Property]
    int SyncUnitCycle { get; set; }
    int Delay { get; set; }
    string Comment { get; set; }

    bool IsMonitoring { get; }
    ILinkStatus LinkStatus { get; set; }
    IESCStatus EscStatus { get; set; }
    int LostCount { get; set; }
    int ErrorCount { get; set; }
    int SlaveCount { get; }   
    IList<ISlaveStatusWrapper> SlaveWrappers { get; }
    #endregion
  }
}
