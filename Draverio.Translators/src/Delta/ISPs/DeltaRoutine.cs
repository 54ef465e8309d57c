/*
 * Holds one routine of a project, its name and its networks, filled by Load from the children of a
 * DML element. Load reads the P_Name child into the name and builds a DeltaNetwork, with this
 * routine as its parent, from each NETWORK_START child.
 */
using System;
using System.Collections.Generic;

namespace Draverio.Translators.Delta.ISPs
{
	public class DeltaRoutine
	{
		public DeltaRoutine(DeltaProject _parent)
		{
			parent = _parent;
			networks = new List<DeltaNetwork>();
		}
		public DeltaProject Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		public IList<DeltaNetwork> Networks
		{
			get
			{
				return networks;
			}
		}
		/// <summary>
		/// Children are read in order, so a later P_Name overwrites an earlier one and networks
		/// keep element order; the list is appended to and not cleared, so a second Load adds the
		/// networks again.
		/// </summary>
		public void Load(DeltaDMLElement de)
		{
			foreach (var item in de.Items)
			{
				if (item.Name == "P_Name")
				{
					name = item.Value;
				}
				if (item.Name.Equals("NETWORK_START"))
				{
					DeltaNetwork net = new DeltaNetwork(this);
					net.Load(item);
					networks.Add(net);
				}
			}
		}
		private DeltaProject parent;
		private string name;
		private List<DeltaNetwork> networks;
	}
}
