/*
 * Declares a handle to a motion-control project, and controller info with notifying type and
 * version message strings.
 */
using System.ComponentModel;

namespace Draverio.Common.MotionControls
{
  public interface IMCSystemConfigHandle
  {
    IProjectMC Project { get; }
  }

  public interface IControllerInfo : INotifyPropertyChanged
  {
    string Message_Type { get; set; }
    string Message_Version { get; set; }
  }
}
