using System.Collections.Generic;
using System.Linq;

namespace Draverio.Translators.Delta.ISPs
{
	/// <summary>
	/// A ladder project: its device and routines, read from the element tree of the file.
	/// </summary>
	public class DeltaProject
	{
		private List<DeltaRoutine> routines = new List<DeltaRoutine>();

		/// <summary>
		/// The device named by a DEVICE element, else the first DVP model of the catalogue.
		/// </summary>
		public DeltaDevice Device { get; set; } = DeltaDevice.List.First(d => d.Name.StartsWith("DVP"));
		public IList<DeltaRoutine> Routines { get { return routines; } }

		/// <summary>
		/// Every PROGRAM_START element, at any depth, is one routine.
		/// </summary>
		public void Load(DeltaDMLElement de)
		{
			foreach (var item in de.Items)
			{
				if (item.Name == "DEVICE")
				{
					Device = DeltaDevice.List.FirstOrDefault(d => d.Name == item.Value) ?? Device;
				}
				else if (item.Name == "PROGRAM_START")
				{
					DeltaRoutine routine = new DeltaRoutine(this);
					routine.Load(item);
					routines.Add(routine);
				}
				else
				{
					Load(item);
				}
			}
		}
	}
}
