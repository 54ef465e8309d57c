using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CustomizerTool
{
	/// <summary>
	/// 定制工程：设备、模块、插件的删除表和替换（改名）表，保存为一个 xml 文件。
	/// Customize 把它们应用到程序的 Xmls/ 数据文件（和 Xmls/Default/ 里的同名文件），
	/// 改之前把每个文件备份到 Xmls/Origin/；Reset 从备份复原，DeleteOrigin 删除备份。
	/// </summary>
	public class CustomizeProject
	{
		/// <summary>
		/// The program's data folder; the tool sits beside the program, so it is Xmls/ beside the tool.
		/// </summary>
		public string XmlsPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Xmls");
		public string FileName { get; set; }

		public ObservableCollection<DeviceRemove> Device_Removes { get; } = new ObservableCollection<DeviceRemove>();
		public ObservableCollection<DeviceReplace> Device_Replaces { get; } = new ObservableCollection<DeviceReplace>();
		public ObservableCollection<ModuleRemove> Module_Removes { get; } = new ObservableCollection<ModuleRemove>();
		public ObservableCollection<ModuleReplace> Module_Replaces { get; } = new ObservableCollection<ModuleReplace>();
		public ObservableCollection<PluginRemove> Plugin_Removes { get; } = new ObservableCollection<PluginRemove>();
		public ObservableCollection<PluginReplace> Plugin_Replaces { get; } = new ObservableCollection<PluginReplace>();

		private const string OriginFolder = "Origin";
		/// <summary>
		/// The data files that name devices, modules or plug-ins, as the program reads them from Xmls/.
		/// </summary>
		private static readonly string[] DataFiles = { "Devices.xml", "Devices_Order.xml", "Modules_Order.xml", "Plugins_Order.xml", "Core.xml",
			"Cpus.xml", "Interruptions.xml", "Analogs.xml", "TECAM.xml", "ModuleLimits.xml", "ValueLimits.xml" };

		#region File
		public void Create()
		{
			FileName = null;
			foreach (var list in new System.Collections.IList[] { Device_Removes, Device_Replaces, Module_Removes, Module_Replaces, Plugin_Removes, Plugin_Replaces })
				list.Clear();
		}

		public void Load(string filename)
		{
			XElement xe_root = XDocument.Load(filename).Root;
			Create();
			foreach (XElement xe in Items(xe_root, "Devices", "Remove")) Device_Removes.Add(new DeviceRemove() { OldName = (string)xe.Attribute("OldName") });
			foreach (XElement xe in Items(xe_root, "Devices", "Replace")) Device_Replaces.Add(new DeviceReplace() { OldName = (string)xe.Attribute("OldName"), NewName = (string)xe.Attribute("NewName") });
			foreach (XElement xe in Items(xe_root, "Modules", "Remove")) Module_Removes.Add(new ModuleRemove() { OldName = (string)xe.Attribute("OldName") });
			foreach (XElement xe in Items(xe_root, "Modules", "Replace")) Module_Replaces.Add(new ModuleReplace() { OldName = (string)xe.Attribute("OldName"), NewName = (string)xe.Attribute("NewName") });
			foreach (XElement xe in Items(xe_root, "Plugins", "Remove")) Plugin_Removes.Add(new PluginRemove() { OldName = (string)xe.Attribute("OldName") });
			foreach (XElement xe in Items(xe_root, "Plugins", "Replace")) Plugin_Replaces.Add(new PluginReplace() { OldName = (string)xe.Attribute("OldName"), NewName = (string)xe.Attribute("NewName") });
		}

		public void Save(string filename)
		{
			new XDocument(new XElement("CustomizeProject",
				Group("Devices", Device_Removes.Select(_r => _r.OldName), Device_Replaces.Select(_r => Tuple.Create(_r.OldName, _r.NewName))),
				Group("Modules", Module_Removes.Select(_r => _r.OldName), Module_Replaces.Select(_r => Tuple.Create(_r.OldName, _r.NewName))),
				Group("Plugins", Plugin_Removes.Select(_r => _r.OldName), Plugin_Replaces.Select(_r => Tuple.Create(_r.OldName, _r.NewName))))).Save(filename);
		}

		private static IEnumerable<XElement> Items(XElement xe_root, string group, string name)
		{
			return xe_root.Elements(group).Elements(name);
		}

		private static XElement Group(string group, IEnumerable<string> removes, IEnumerable<Tuple<string, string>> replaces)
		{
			return new XElement(group,
				removes.Select(_old => new XElement("Remove", new XAttribute("OldName", _old ?? string.Empty))),
				replaces.Select(_rep => new XElement("Replace", new XAttribute("OldName", _rep.Item1 ?? string.Empty), new XAttribute("NewName", _rep.Item2 ?? string.Empty))));
		}
		#endregion

		#region Customize
		/// <summary>
		/// 生成定制：每次都从原本出发，所以再次生成会替换上次的定制，而不是叠加。
		/// A file that the project leaves unchanged is put back byte for byte from its backup.
		/// </summary>
		public void Customize()
		{
			foreach (string file in DataFiles)
			{
				foreach (string folder in new[] { string.Empty, "Default" })
				{
					string path = Path.Combine(XmlsPath, folder, file);
					string origin = Path.Combine(XmlsPath, OriginFolder, folder, file);
					if (!File.Exists(origin))
					{
						if (!File.Exists(path)) continue;
						Directory.CreateDirectory(Path.GetDirectoryName(origin));
						File.Copy(path, origin);
					}
					XDocument doc = XDocument.Load(origin);
					if (Apply(file, doc.Root)) doc.Save(path);
					else File.Copy(origin, path, true);
				}
			}
		}

		/// <summary>
		/// 复原原本：把备份拷回数据文件，备份保留。
		/// </summary>
		public void Reset()
		{
			string origin = Path.Combine(XmlsPath, OriginFolder);
			foreach (string filename in Directory.GetFiles(origin, "*.xml", SearchOption.AllDirectories))
			{
				File.Copy(filename, Path.Combine(XmlsPath, Path.GetRelativePath(origin, filename)), true);
			}
		}

		/// <summary>
		/// 删除原本：删除 Generate 做的备份。
		/// </summary>
		public void DeleteOrigin()
		{
			Directory.Delete(Path.Combine(XmlsPath, OriginFolder), true);
		}

		/// <summary>
		/// Applies the lists to one data file, in the form the program reads it: a removed device
		/// leaves Devices.xml and the order list, a removed module or plug-in is marked IsUsed="False"
		/// in Core.xml (its type stays known) and leaves its order list; a rename changes every place
		/// that names it. Returns whether anything changed.
		/// </summary>
		private bool Apply(string file, XElement xe_root)
		{
			var devs_rm = Device_Removes.Select(_r => _r.OldName);
			var devs_rp = Device_Replaces.Select(_r => Tuple.Create(_r.OldName, _r.NewName));
			var mods_rm = Module_Removes.Select(_r => _r.OldName);
			var mods_rp = Module_Replaces.Select(_r => Tuple.Create(_r.OldName, _r.NewName));
			var plgs_rm = Plugin_Removes.Select(_r => _r.OldName);
			var plgs_rp = Plugin_Replaces.Select(_r => Tuple.Create(_r.OldName, _r.NewName));
			Action<XElement> remove = _xe => _xe.Remove();
			Action<XElement> unuse = _xe => _xe.SetAttributeValue("IsUsed", bool.FalseString);
			switch (file)
			{
				case "Devices.xml":
					// series > device > nested Device children
					return Edit(xe_root.Elements().Elements().SelectMany(_xe => _xe.DescendantsAndSelf().Where(_xd => _xd == _xe || _xd.Name.LocalName == "Device")),
						true, devs_rm, devs_rp, remove);
				case "Devices_Order.xml":
					return Edit(xe_root.Elements("Device"), false, devs_rm, devs_rp, remove);
				case "Modules_Order.xml":
					return Edit(xe_root.Elements("Module"), false, mods_rm, mods_rp, remove);
				case "Plugins_Order.xml":
					return Edit(xe_root.Elements("Plugin"), false, plgs_rm, plgs_rp, remove);
				case "Core.xml":
					XElement xe_Modules = xe_root.Element("ExpansionModules");
					XElement xe_Plugins = xe_root.Element("Plugins");
					var xe_InPlcDevices = xe_Modules == null ? Enumerable.Empty<XElement>() : xe_Modules.Elements("InPlcDevice");
					bool changed = false;
					if (xe_Modules != null) changed |= Edit(xe_Modules.Elements("Device"), true, mods_rm, mods_rp, unuse);
					changed |= Edit(xe_InPlcDevices.Elements("ModDevices").Elements(), true, mods_rm, mods_rp, null);
					changed |= Edit(xe_InPlcDevices.Elements("PlcDevices").Elements(), false, devs_rm, devs_rp, null);
					if (xe_Plugins != null) changed |= Edit(xe_Plugins.Elements(), true, plgs_rm, plgs_rp, unuse);
					return changed;
				default:
					// Cpus, Interruptions, Analogs, TECAM, ModuleLimits, ValueLimits: <Devices><Device>name</Device></Devices>
					return Edit(xe_root.Descendants("Devices").Elements(), false, devs_rm, devs_rp, null);
			}
		}

		/// <summary>
		/// The name is the Name attribute (byattribute) or the element's text. Removal is done by
		/// remove; where it is null, a removed name is left alone.
		/// </summary>
		private static bool Edit(IEnumerable<XElement> items, bool byattribute, IEnumerable<string> removes, IEnumerable<Tuple<string, string>> replaces, Action<XElement> remove)
		{
			bool changed = false;
			foreach (XElement xe in items.ToList())
			{
				string name = byattribute ? (string)xe.Attribute("Name") : (xe.HasElements ? null : xe.Value);
				if (name == null) continue;
				if (remove != null && removes.Contains(name))
				{
					remove(xe);
					changed = true;
					continue;
				}
				var replace = replaces.FirstOrDefault(_rep => _rep.Item1 == name);
				if (replace == null || replace.Item2 == name) continue;
				if (byattribute) xe.SetAttributeValue("Name", replace.Item2);
				else xe.Value = replace.Item2;
				changed = true;
			}
			return changed;
		}
		#endregion
	}

	#region Device
	public class DeviceRemove
	{
		public string OldName { get; set; }
	}
	public class DeviceReplace
	{
		public string OldName { get; set; }
		public string NewName { get; set; }
	}
	#endregion
}
