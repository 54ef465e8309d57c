/*
 * Declares a project's local bus: one cycle time and a fixed set of ports. These are three serial
 * ports SP0 to SP2, one EtherNet and one EtherCAT configuration, all read-only except the cycle
 * time.
 */
using System.ComponentModel;
using System;

namespace Draverio.Common.MotionControls.Bus
{
  /// <summary>
  /// IBusSolutionっていうのも変か。
  /// もっと包括的な名前の方がよさそうだ。
  /// でも、フィールドバス以外のことを指すこともある。
  /// 本当はIBusEnviromentじゃないのかな。
  /// いや、Node とかも入っていると思うので、IBusSolution かな。
  /// Portは複数だって良いしね。
  /// 
  /// バスソリューションという表現はおかしくて、そもそもローカルバスという言葉が正しい。
  /// </summary>
  public interface ILocalBusConfig: INotifyPropertyChanged, IDisposable
  {
    IProjectMC Parent { get; }

    int CycleTime { get; set; }
    ISerialPortConfig SP0 { get; }
    ISerialPortConfig SP1 { get; }
    ISerialPortConfig SP2 { get; }
    
    IEtherNetConfig EtherNet { get;}
    IEtherCatConfig EtherCat { get;}
  }
}
