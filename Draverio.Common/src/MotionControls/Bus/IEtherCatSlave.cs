/*
 * Declares an EtherCAT slave configuration built on a device description from an ESI file. The
 * slave's sync managers, PDOs and their entries, object dictionary items, CoE init commands,
 * controller registers and operating modes are exposed as wrapper lists, and one mode can be
 * selected. The identity values read back as HexDecValue, next to comment, URL, monitor and upload
 * flags.
 */
using System;
using System.Collections.Generic;
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System.Collections;
using Draverio.Common.Collection;
using Draverio.Common.MotionControls.Bus.Wrappers;

namespace Draverio.Common.MotionControls.Bus
{
  /// <summary>
  /// Configだけでは足らず、実際に使用する箇所の情報も記載が必要。
  /// SlaveAddress と Name だけ書いても意味がない。
  /// これがIEtherCatDevice の責任だ。
  /// ここで言うDeviceとはESIのDeviceのこと。
  /// これは、Product無限リストに対して、直接値を参照している構造でOK。
  /// </summary>
  public interface IEtherCatSlave : ISlaveConfig
  {
    #region [Property]
    /// <summary>
    /// シンボルとして登録されている。
    /// Checkするためだけには、EnumESIMapedだけを参照する。
    /// チェックはドラッグ時と一括チェック時のみ。
    /// </summary>
    IDevice_ESI Device { get; set;}
    IIOMapped Mapped { get; set; }
    Double Equivalency { get; set; }    // 相当軸数
    bool CmdDir { get; set; }           // [CommandDirection]
    IList<ISmWrapper> Sms { get; }
    IList<IPdoWrapper> Pdos { get; }
    IList<IObjectItemWrapper> ObjectItems { get; }
    IList<ICoEInitCmdWrapper> CoECmds { get; }
    IList<IESCRegisterWrapper> ESCRegisters { get; }
    IList<IOpModeWrapper> Modes { get; }
    IOpModeWrapper SelectedMode { get; set; }
    IEnumerable<IPdoEntryWrapper> PdoEntries { get; }
    #endregion

    #region [Properties : References]
    string Type { get; }
    string Comment { get; set; }
    string URL { get; }
    /// <summary>
    /// VID is not nullable, but product code, revision and serial number are, so code reading those
    /// three must handle a missing value.
    /// </summary>
    HexDecValue VID { get; }
    HexDecValue? ProductCode { get; }
    HexDecValue? RevisionNo { get; }
    HexDecValue? SerialNo { get; }
    bool MonitorEnable { get; set; }
    bool IsUploading { get; set; }
    #endregion
  }
}
