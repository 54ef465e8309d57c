/*
 * A monitor value segment that adds its data as a byte array.
 */
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Mains.Monitor
  {
  public interface IMonitorImmeDataSegment : IMonitorValueSegment
    {
    byte[] Data { get; }
    }
  }
