/*
 * Holds a project's expansion-module settings. The constructor builds sixteen ordinary units and
 * sixteen plug-in units, and the class also keeps an optional CAN model that is read from an XML
 * file named by the parent's device. The settings are stored through XML, a binary reader, file
 * headers and the numbered Save0–Save5/Load0–Load5 passes over ICommProjectData, and each path
 * hands the per-unit work to ExModUnit. In the numbered passes, IsPluginValid decides whether
 * plug-ins or ordinary units are streamed, and it reads the current device, so the same device
 * must be selected when loading as when saving. IvNewDevice runs after a device change: it
 * re-picks unit types, raises change notices and refreshes the CAN model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.CAN;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.CAN;

namespace Draverio.Core.Params
{
	public class ExModParams : IExModParams, IQList<IExModUnit>, IDisposable, INotifyPropertyChanged
	{
		private ProjectParams			parent;
		private bool					isused;
		/// <summary>
		/// Only the constructor adds to these lists, so each list keeps its sixteen slots, and a
		/// unit's position is its slot number.
		/// </summary>
		private List<ExModUnit>			children	= new List<ExModUnit>();
		private List<ExModUnit>			plugins		= new List<ExModUnit>();

		private ICANModel				can;		// CAN模块参数
		/// <summary>
		/// CANExistsOrNot compares this name with the device's current file name and rebuilds the
		/// CAN model only when the name has changed.
		/// </summary>
		private string					lastcanconfigfile;	// 上次配置的文件名
		private bool					autodistricannodes;


		#region constructors

		public ExModParams(ProjectParams _parent)
		{
			for (int i = 0; i < 16; i++) {
				ExModUnit unit = new ExModUnit(this, i) {
					IsPlugin = false
				};
				this.children.Add(unit);
			}
			for (int i = 0; i < 16; i++) {
				ExModUnit unit = new ExModUnit(this, i) {
					IsPlugin = true,
				};
				// Only plug-ins get a type assigned here, the first entry of their TypeList (null
				// if that list is empty).
				unit.Type = unit.TypeList.FirstOrDefault();
				this.plugins.Add(unit);
			}
			// The parent must be set before CANExistsOrNot, because that method does nothing while
			// the parent or its device is null.
			this.Parent = _parent;

			this.CANExistsOrNot();
		}

		#endregion

		#region IDisposable接口

		/// <summary>
		/// Releases the CAN model and detaches the parent, which raises a Parent change notice. The
		/// unit lists are left as they are.
		/// </summary>
		public void Dispose()
		{
			((IDisposable)can)?.Dispose();
			can = null;
			Parent = null;
		}

		#endregion

		#region V0.0

		public		ProjectParams				Parent
		{
			get { return parent; }
			set { _SetParent(value); }
		}
		IProjectParams	IExModParams.Parent
		{
			get { return this.Parent; }
			set { this.Parent = (ProjectParams) value; }
		}

		public		bool						IsValid
		{
			get
			{
				// Expansion units count as valid only when all of these hold: there is a device,
				// expansion is not disabled, the device is not itself a CAN module, the series is
				// not CLK100_LM00, and at least one unit slot offers a type. The loop stops at the
				// first slot whose TypeList is not empty.
				var device = parent?.NewDevice;
				if (device == null)
					return false;
				if (device.DisableExpansionModule)
					return false;
				if (device.CANModule)
					return false;
				if (device.Series.E == Draverio.Common.Programs.Devices.Enum_DeviceSeries.CLK100_LM00)
					return false;
				var hastypes = false;
				foreach (var item in this.children)
				{
					if (item.TypeList.Count > 0)
						hastypes = true;
					if (hastypes)
						break;
				}
				return hastypes;
			}
		}
		public		bool						IsPluginValid
		{
			get
			{
				var device = parent?.NewDevice;
				if (device == null)
					return false;
				if (device.AllowPlugins)
					return true;
				return false;
			}
		}

		public		bool						IsUsed
		{
			get { return isused; }
			set { this._SetIsUsed(value); }
		}

		public		IList<ExModUnit>			Children
		{
			get { return this.children; }
		}
		public		IList<ExModUnit>			Plugins
		{
			get { return this.plugins; }
		}
		IEnumerable<IExModUnit>		IExModParams.Plugins
		{
			get { return this.Plugins; }
		}

		public		bool						IsMini
		{
			get { return this.Parent?.NewDevice?.IsMini == true; }
		}
		public		bool						IsCAN
		{
			get { return this.Parent?.NewDevice?.AttachCANModule == true; }
		}
		public		bool						IsCANModule
		{
			get { return this.Parent?.NewDevice?.CANModule == true; }
		}
		public		bool						HasMiniIO
		{
			get { return false; }
		}
		/// <summary>
		/// Returns the index of the last used unit plus one, so unused gaps below it are counted.
		/// For example, if units 0 and 5 are used the result is 6, and if no unit is used it is 0.
		/// </summary>
		public		int							ExistCount
		{
			get
			{
				for (int i = this.children.Count() - 1; i >= 0; i--)
				{
					if (this.children[i].IsUsed)
						return i + 1;
				}
				return 0;
			}
		}
		public		int							ExistPluginsCount
		{
			// This is the device's plug-in capacity. It does not depend on how many plug-in slots
			// this object holds.
			get { return this.parent.NewDevice.PluginCapacity; }
		}

		public		ICANModel					CAN
		{
			get { return can; }
		}
		public		string						LastCANconfigFile
		{
			get { return lastcanconfigfile; }
		}

		public		bool						AutoDistriCANNodes
		{
			get { return autodistricannodes; }
			set { _SetAutoDistriCANNodes(value); }
		}
		#endregion

		#region IQList<IExModUnit> 接口

		public		int							Count
		{
			get { return this.children.Count(); }
		}

		public		IExModUnit					this[int id]
		{
			// An index outside 0..Count-1 returns null instead of throwing. The indexer covers
			// ordinary units only, not plug-ins.
			get
			{
				if (id < 0 || id >= Count)
					return null;
				else
					return this.children[id];
			}
		}
		#endregion

		#region

		/// <summary>
		/// Each setter raises its change notice even when the new value equals the old one.
		/// </summary>
		protected	void						_SetParent(ProjectParams value)
		{ parent = value; IvProp(@"Parent"); }
		protected	void						_SetIsUsed(bool value)
		{ isused = value;	IvProp(@"IsUsed"); }
		protected	void						_SetAutoDistriCANNodes(bool value)
		{ autodistricannodes = value; IvProp(@"AutoDistriCANNodes"); }
		#endregion

		#region V0.0 方法

		public		void						Save(XElement xe)
		{
		}
		public		void						Load(XElement xe)
		{
			// Writes the field directly, so no IsUsed notice is raised. A unit whose
			// ExpansionUnitParams{i} element is missing keeps its current settings. Plug-ins and
			// the auto-distribution flag are not read here.
			this.isused = xe.GetB(@"CanUseExpansion");
			for (int i = 0; i < this.children.Count(); i++)
			{
				var unit = xe.Element(string.Format(@"ExpansionUnitParams{0}", i));
				if (unit != null)
					this.children[i].Load(unit);
			}
		}
		public		void						Save(BinaryWriter bw)
		{
		}
		public		void						Load(BinaryReader br)
		{
			br.Enter();
			this.isused = br.ReadBoolean();
			br.Leave();
			// The stored count can be larger than sixteen. Every record past the last slot is
			// still read into the last unit, which keeps the stream aligned. For example, with a
			// count of 18, records 15, 16 and 17 all load into unit 15, so it ends up with record
			// 17's data.
			var count = br.ReadInt32();
			for (var i = 0; i < count; i++)
				this.children[Math.Min(i, this.children.Count() - 1)].Load(br);
		}
		/// <summary>
		/// The units and then the plug-ins each get an ExpansionUnitHeader, allocated one after
		/// another so that Load can walk them from the first address.
		/// </summary>
		public		void						Save(ExpansionHeader header)
		{
			header.bIsUsed = (byte)(this.isused ? 1 : 0);
			header.bAutoDistriCANNodes = (byte)(this.autodistricannodes ? 1 : 0);
			header.dwUnitCount = this.children.Count;
			header.lpUnits = SaveUnits(this.children);
			header.dwPluginCount = this.plugins.Count;
			header.lpPlugins = SaveUnits(this.plugins);
		}
		static		int							SaveUnits(List<ExModUnit> units)
		{
			var hs = units.Select(u => FileFormat.AllocHeader(FileHeaderTypes.ExpansionUnitParams)).ToArray();
			for (int i = 0; i < units.Count; i++)
				units[i].Save((ExpansionUnitHeader)hs[i].Header);
			// -1 marks an empty list. LoadUnits treats it as nothing to read.
			return hs.Length > 0 ? hs[0].LPHeader : -1;
		}
		public		void						Load(ExpansionHeader header)
		{
			// Unlike the XML and binary loads, this goes through the property setters, so change
			// notices are raised.
			this.IsUsed = header.bIsUsed > 0;
			this.AutoDistriCANNodes = header.bAutoDistriCANNodes > 0;
			LoadUnits(this.children, header.dwUnitCount, header.lpUnits);
			LoadUnits(this.plugins, header.dwPluginCount, header.lpPlugins);
		}
		static		void						LoadUnits(List<ExModUnit> units, int count, int lp)
		{
			// Reads at most min(count, units.Count) headers. If a file lists 20 units, only the
			// first 16 are read. If it lists fewer than the slots, the remaining units keep their
			// settings.
			for (int i = 0; i < Math.Min(count, units.Count) && lp >= 0; i++)
			{
				var h = (ExpansionUnitHeader)FileFormat.GetHeader(lp, FileHeaderTypes.ExpansionUnitParams);
				units[i].Load(h);
				lp += h.HeaderSize;
			}
		}
		public		void						Load(IExModParams _that)
		{
			// An implementation of another type is ignored without error.
			if (!(_that is ExModParams))
				return;
			var that = (ExModParams) _that;
			this.IsUsed = that.IsUsed;
			this.AutoDistriCANNodes = that.AutoDistriCANNodes;
			for (var i = 0; i < this.Count; i++)
			{
				if (i >= that.Count)
					break;
				var me = this.children[i];
				var v = that.Children[i];
				me.Load(v);
			}
			for (var i = 0; i < this.plugins.Count; i++)
			{
				if (i >= that.plugins.Count)
					break;
				var me = this.plugins[i];
				var v = that.plugins[i];
				me.Load(v);
			}
			// The CAN settings are copied only when both sides already have a model. This method
			// never creates one.
			if (this.can != null && _that.CAN != null)
				this.can.Load(_that.CAN);
		}

		public		void						Save0(ICommProjectData data)
		{
			// The record starts with the IsUsed flag and is followed by eight unit records. Load0
			// reads the same layout, and both pick the unit set from IsPluginValid at the moment
			// of the call.
			data.WriteBool(this.IsUsed);
			if (IsPluginValid)
			{
				for (int i = 0; i < 8; i++)
				{
					ExModUnit unit;
					if (i < plugins.Count)
						unit = plugins[i];
					else
						unit = plugins.LastOrDefault();
					unit.Save0(data);
				}
			}
			else if (HasMiniIO)
			{
				for (int i = 1; i < 8; i++)
					children[i].Save0(data);
				data.WriteBool(false);
				data.WriteByte(0x18);
			}
			else
			{
				for (int i = 0; i < 8; i++)
					children[i].Save0(data);
			}
		}
		public		void						Load0(ICommProjectData data)
		{
			IsUsed = data.ReadBool();
			if (IsPluginValid)
			{
				for (int i = 0; i < 8; i++)
				{
					ExModUnit unit;
					if (i < plugins.Count)
						unit = plugins[i];
					else
						unit = new ExModUnit(this, -1);
					unit.Load0(data, true);
				}
			}
			else
			{
				for (int i = 0; i < 8; i++)
					children[i].Load0(data, false);
			}
		}
		public		void						Save1(ICommProjectData data)
		{
			if (IsPluginValid)
			{
				for (int i = 0; i < 8; i++)
				{
					// Each record gets a log label in data before it is written. Load1 logs the
					// same labels while reading.
					data.WriteLog(string.Format(@"扩展插件滤波{0}", i));
					ExModUnit unit;
					if (i < plugins.Count)
						unit = plugins[i];
					else
						unit = plugins.LastOrDefault();
					unit.Save1(data);
				}
			}
			else if (HasMiniIO)
			{
				for (int i = 1; i < 8; i++)
				{
					data.WriteLog(string.Format(@"扩展模块滤波{0}", i));
					children[i].Save1(data);
				}
				children.LastOrDefault().Save1(data);
			}
			else
			{
				for (int i = 0; i < 8; i++)
				{
					data.WriteLog(string.Format(@"扩展模块滤波{0}", i));
					children[i].Save1(data);
				}
			}
		}
		public		void						Load1(ICommProjectData data)
		{
			if (IsPluginValid)
			{
				for (int i = 0; i < 8; i++)
				{
					data.WriteLog(string.Format(@"扩展插件滤波{0}", i));
					ExModUnit unit;
					if (i < plugins.Count)
						unit = plugins[i];
					else
						unit = new ExModUnit(this, -1);
					unit.Load1(data);
				}
			}
			else
			{
				for (int i = 0; i < 8; i++)
				{
					data.WriteLog(string.Format(@"扩展模块滤波{0}", i));
					children[i].Load1(data);
				}
			}
		}
		public		void						Save2(ICommProjectData data)
		{
			// Writes a fixed count of 8 ahead of the records. Load2 reads this count and discards
			// it, then always processes eight records.
			data.WriteInt(8);
			if (IsPluginValid)
			{
				for (int i = 0; i < 8; i++)
				{
					data.WriteLog(string.Format(@"扩展插件滤波{0}", i));
					ExModUnit unit;
					if (i < plugins.Count)
						unit = plugins[i];
					else
						unit = plugins.LastOrDefault();
					unit.Save2(data);
				}
			}
			else if (HasMiniIO)
			{
				for (int i = 1; i < 8; i++)
				{
					data.WriteLog(string.Format(@"扩展模块{0}", i));
					children[i].Save2(data);
				}
				children.LastOrDefault().Save2(data);
			}
			else
			{
				for (int i = 0; i < 8; i++)
				{
					data.WriteLog(string.Format(@"扩展模块{0}", i + 1));
					children[i].Save2(data);
				}
			}
		}
		public		void						Load2(ICommProjectData data)
		{
			data.ReadInt();
			if (IsPluginValid)
			{
				for (int i = 0; i < 8; i++)
				{
					data.WriteLog(string.Format(@"扩展插件{0}", i));
					ExModUnit unit;
					if (i < plugins.Count)
						unit = plugins[i];
					else
						unit = new ExModUnit(this, -1);
					unit.Load2(data);
				}
			}
			else
			{
				for (int i = 0; i < 8; i++)
				{
					data.WriteLog(string.Format(@"扩展模块{0}", i + 1));
					children[i].Load2(data);
				}
			}
		}
		public		void						Save3(ICommProjectData data)
		{
			if (IsPluginValid)
			{
				for (int i = 0; i < 8; i++)
				{
					data.WriteLog(string.Format(@"扩展插件{0}", i));
					ExModUnit unit;
					if (i < plugins.Count)
						unit = plugins[i];
					else
						unit = plugins.LastOrDefault();
					unit.Save3(data);
				}
			}
			else if (HasMiniIO)
			{
				for (int i = 1; i < 8; i++)
					children[i].Save3(data);
				children.LastOrDefault().Save3(data);
			}
			else
			{
				for (int i = 0; i < 8; i++)
					children[i].Save3(data);
			}
		}
		public		void						Load3(ICommProjectData data)
		{
			if (IsPluginValid)
			{
				for (int i = 0; i < 8; i++)
				{
					data.WriteLog(string.Format(@"扩展插件{0}", i));
					ExModUnit unit;
					if (i < plugins.Count)
						unit = plugins[i];
					else
						unit = new ExModUnit(this, -1);
					unit.Load3(data);
				}
			}
			else
			{
				for (int i = 0; i < 8; i++)
					children[i].Load3(data);
			}
		}
		/// <summary>
		/// Passes 0–3 cover slots 0..7. This pass covers slots 8..15, and writes each slot as one
		/// combined record made of its Save0, Save1 and Save2Ex parts. Load4 reads the parts back
		/// in the same order.
		/// </summary>
		public		void						Save4(ICommProjectData data)
		{
			if (IsPluginValid)
			{
				for (int i = 8; i < 16; i++)
				{
					ExModUnit unit;
					if (i < plugins.Count)
						unit = plugins[i];
					else
						unit = plugins.LastOrDefault();
					unit.Save0(data);
					unit.Save1(data);
					unit.Save2Ex(data, true);
				}
			}
			else if (HasMiniIO)
			{
				for (int i = 7; i < 15; i++)
				{
					ExModUnit unit = children[i];
					unit.Save0(data);
					unit.Save1(data);
					unit.Save2Ex(data, true);
				}
			}
			else
			{
				for (int i = 8; i < 16; i++)
				{
					ExModUnit unit = children[i];
					unit.Save0(data);
					unit.Save1(data);
					unit.Save2Ex(data, true);
				}
			}
		}
		public		void						Load4(ICommProjectData data)
		{
			if (IsPluginValid)
			{
				for (int i = 8; i < 16; i++)
				{
					ExModUnit unit;
					if (i < plugins.Count)
						unit = plugins[i];
					else
						unit = new ExModUnit(this, -1);
					unit.Load0(data, true);
					unit.Load1(data);
					unit.Load2Ex(data, true);
				}
			}
			else
			{
				for (int i = 8; i < 16; i++)
				{
					ExModUnit unit = children[i];
					unit.Load0(data, false);
					unit.Load1(data);
					unit.Load2Ex(data, true);
				}
			}
		}
		public		void						Save5(ICommProjectData data)
		{
			// Writes all sixteen ordinary units through the unit's Save4. Plug-ins are not part of
			// this pass.
			for (int i = 0; i < 16; i++)
				children[i].Save4(data);
		}
		public		void						Load5(ICommProjectData data)
		{
			for (int i = 0; i < 16; i++)
				children[i].Load4(data);
		}
		public		void						Save(IValSystem vs)
		{
			for (int i = 0; i < 16; i++)
			{
				if (i < children.Count())
					children[i].Save(vs, 100 * i);
			}
		}
		public		void						Load(IValSystem vs)
		{
		}
		public		void						GenerateRegisterInfos(IValSystem vs)
		{
			for (int i = 0; i < 16; i++)
			{
				if (i < children.Count())
					children[i].GenerateRegisterInfos(vs, 100 * i);
			}
		}

		/// <summary>
		/// Swaps a unit with the slot before it. The contents are copied through a temporary holder
		/// with three Loads, so the unit objects stay where they are in the list and only their
		/// settings move. An ID of 0 or below is ignored, which covers slot 0 and the -1 throwaway
		/// units.
		/// </summary>
		public		void						MoveForward(IExModUnit unit)
		{
			if (unit == null)
				return;
			if (unit.ID <= 0)
				return;
			ExModUnit holder = new ExModUnit(this, -1);
			if (unit.IsPlugin)
			{
				holder.Load(unit);
				unit.Load(plugins[unit.ID - 1]);
				plugins[unit.ID - 1].Load(holder);
			}
			else
			{
				holder.Load(unit);
				unit.Load(this[unit.ID - 1]);
				this[unit.ID - 1].Load(holder);
			}
		}
		/// <summary>
		/// Moving a unit back is done by moving its successor forward, which is the same swap. The
		/// last slot does nothing.
		/// </summary>
		public		void						MoveBackward(IExModUnit unit)
		{
			if (unit == null)
				return;
			if (unit.IsPlugin)
			{
				if (unit.ID + 1 >= plugins.Count)
					return;
				this.MoveForward(plugins[unit.ID + 1]);
			}
			else
			{
				if (unit.ID + 1 >= Count)
					return;
				this.MoveForward(this[unit.ID + 1]);
			}
		}

		public		void						CANExistsOrNot()
		{
			if (this.parent == null)
				return;
			if (this.parent.NewDevice == null)
				return;
			var configfile = this.parent.NewDevice.CANModuleConfigFile;
			// The model is rebuilt only when a file is named and there is either no model or a
			// different name. If the name is unchanged and a model exists, nothing happens.
			if (!string.IsNullOrEmpty(configfile) && (can == null || lastcanconfigfile != configfile))
			{
				lastcanconfigfile = configfile;
				if (can != null)
				{
					can.Dispose();
					can = null;
					IvProp(@"CAN");
				}
				// Only names ending in .xml (case-insensitive) are loaded. Any other name leaves
				// the CAN model null.
				if (this.parent.NewDevice.CANModuleConfigFile.EndsWith(@".xml", StringComparison.CurrentCultureIgnoreCase))
				{
					XDocument xdoc = null;
					XElement xe = null;
					try
					{
						xdoc = XDocument.Load(Path.Combine(App.Path, @"Xmls", @"CAN", this.parent.NewDevice.CANModuleConfigFile));
						xe = xdoc.Root;
					}
					catch (Exception ex)
					{
						App.Log.WriteDate(@"打开CAN模块配置文件时出错。");
						App.Log.WriteLine(ex.Message);
						App.Log.WriteLine(ex.StackTrace);
					}
					if (xdoc != null && xe != null)
					{
						try
						{
							var values = new CANModel();
							values.Load(xe);
							can = values;
							// Links the model back to this object before announcing the new CAN
							// value.
							can.PLCModuleParams = this;
							IvProp(@"CAN");
						}
						catch (Exception ex)
						{
							App.Log.WriteDate(@"读取CAN模块配置时出错。");
							App.Log.WriteLine(ex.Message);
							App.Log.WriteLine(ex.StackTrace);
						}
					}
				}
			}
			else if (string.IsNullOrEmpty(configfile))
			{
				// An empty or null file name clears both the model and the recorded name.
				lastcanconfigfile = null;
				((IDisposable)can)?.Dispose();
				can = null;
				IvProp(@"CAN");
			}
		}
		public		void						UpdateExModUnit()
		{
			// When auto-distribution is on, every unit's IsUsed is copied into IsUsed_Last before
			// any unit is cleared. When it is off, each unit's saved state is restored.
			if (autodistricannodes)
			{
				foreach (var unit in this.children)
					unit.IsUsed_Last = unit.IsUsed;
				foreach (var unit in this.children)
					unit.IsUsed = false;
			}
			else
			{
				foreach (var unit in this.children)
					unit.IsUsed = unit.IsUsed_Last;
			}
		}

		#endregion

		#region INotifyPropertyChanged 接口

		public event PropertyChangedEventHandler PropertyChanged;

		protected void IvProp(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		#endregion

		#region 内部方法

		internal void IvNewDevice()
		{
			for (int i = 0; i < Count; i++)
			{
				var unit	= Children[i];
				var type	= default(IExModUnitType);
				// A unit whose type is missing or no longer offered gets a replacement. The first
				// choice is a type with the same series and client flag, then one with the same
				// series, then the first type in the list. If the list is empty, the old value is
				// kept.
				if (unit.Type == null || !unit.TypeList.Contains(unit.Type))
				{
					if (unit.Type != null)
						type = unit.TypeList.FirstOrDefault(_type => _type.Series.E == unit.Type.Series.E && _type.Device.IsClient == unit.Type.Device.IsClient);
					if (type == null && unit.Type != null)
						type = unit.TypeList.FirstOrDefault(_type => _type.Series.E == unit.Type.Series.E);
					if (type == null)
						type = unit.TypeList.FirstOrDefault();
					if (type != null)
						unit.Type = type;
				}
			}
			if (this.IsPluginValid)
			{
				// Unlike ordinary units, plug-ins are re-picked even when their current type is
				// still listed, and the first type with the same series and client flag wins.
				foreach (var unit in this.plugins)
				{
					var type = default(IExModUnitType);
					if (unit.Type != null)
						type = unit.TypeList.FirstOrDefault(_type => _type.Series.E == unit.Type.Series.E && _type.Device.IsClient == unit.Type.Device.IsClient);
					if (type == null && unit.Type != null)
						type = unit.TypeList.FirstOrDefault(_type => _type.Series.E == unit.Type.Series.E);
					if (type == null)
						type = unit.TypeList.FirstOrDefault();
					if (type != null)
						unit.Type = type;
				}
			}

			// These properties read the parent's device, so listeners are told to re-read them,
			// and then the CAN model is refreshed for the new device.
			IvProp("IsValid");
			IvProp("IsPluginValid");
			IvProp("IsMini");
			IvProp("IsCAN");
			CANExistsOrNot();
		}

		#endregion
	}
}
