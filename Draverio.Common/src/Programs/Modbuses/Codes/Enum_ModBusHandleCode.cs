namespace Draverio.Common.Programs.Modbuses.Codes
{
	/// <summary>
	/// Modbus function codes of the write requests, as carried in a frame's function code byte.
	/// </summary>
	public enum Enum_ModBusHandleCode : int
	{
		PresetSigleCoil = 5,
		PresetSingleHoldRegister = 6,
		PresetMultipleCoils = 15,
		PresetMultipleRegisters = 16,
	}
}
