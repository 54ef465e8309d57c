/*
 * Wraps the Modbus read/write enum value so it can be shown by name and chosen from a fixed list.
 */
using Draverio.Common.Programs.Modbuses;
using System.Collections.Generic;

namespace Draverio.Core.Programs.Modbuses
{
  public struct SDOModbusRW : ISDOModbusRW
  {
    private Enum_ISDOModbusRW e;

    public SDOModbusRW(Enum_ISDOModbusRW _e)
    {
      e = _e;
    }
    public override string ToString()
      => e.ToString();
    public Enum_ISDOModbusRW E => e;

    /// <summary>
    /// Holds the choices offered through RWList, in this order: Read, then Write.
    /// </summary>
    public static readonly List<SDOModbusRW> List = new List<SDOModbusRW>()
    {
      new SDOModbusRW(Enum_ISDOModbusRW.Read),
      new SDOModbusRW(Enum_ISDOModbusRW.Write)
    };
  }
}
