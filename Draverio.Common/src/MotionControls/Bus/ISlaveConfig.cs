
/*
 * Declares a bus slave configuration that links back to its master configuration.
 */
namespace Draverio.Common.MotionControls.Bus
{
  public interface ISlaveConfig : IConfigBase
  {
    IMasterConfig Master { get; }
  }
}
