/*
 * Describes each kind of expansion module unit: which series and device it belongs to, which
 * register blocks it occupies, and which capabilities it has. One shared instance per enum value,
 * except Unknown, is built when the class is first used and kept in List, so lookups return those
 * same objects. The constructor first picks a series and device from the enum value, then fills
 * two register lists from that series and device. UsedRegs returns one list or the other depending
 * on IsPlugin. ToPlugin creates and caches a plugin variant, and GetConfigCode and the static
 * plugin lookups translate between types and one-byte configuration codes.
 */
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Values;

using System;
using System.Linq;
using System.Collections.Generic;

namespace Draverio.Core.Params
{
	public class ExModUnitType:IExModUnitType
	{
		/// <summary>
		/// Fixed at construction and never reassigned; the constructor switches, IsInputEnabled,
		/// IsOutputEnabled and GetConfigCode all branch on this raw value rather than on Series or
		/// Device.
		/// </summary>
		private Enum_IExModUnitType e;
		/// <summary>
		/// Static, so every instance shares it; the Name getter reads its NewDevice before falling
		/// back to the application's current program device.
		/// </summary>
		public static Draverio.Common.Params.IProjectParams ProParams { get; set; }
		private ExModUnitTypeSeries series;
		private ExModUnitTypeDevice device;
		/// <summary>
		/// Starts as true for every instance; within this class it is only read and written through
		/// IsUsed.
		/// </summary>
		private bool isused = true;

		/// <summary>
		/// Built once, during static initialisation, by running the constructor for every enum
		/// value except Unknown. Series, device and register lists are therefore fixed at that
		/// moment, while Name is still resolved lazily.
		/// </summary>
		public static readonly List<ExModUnitType> List = Enum.GetValues(typeof(Enum_IExModUnitType)).Cast<Enum_IExModUnitType>().Where(e => e != Enum_IExModUnitType.Unknown)
			.Select(e => new ExModUnitType(e)).ToList();

		/// <summary>
		/// FirstOrDefault returns null when nothing matches, which is always the case for Unknown
		/// because it is filtered out of List.
		/// </summary>
		public static ExModUnitType Get(Enum_IExModUnitType e) => List.FirstOrDefault(t => t.E == e);

		/// <summary>
		/// Compares against the Name getter, so the same string can match a different entry, or
		/// none, depending on which device is current when this is called.
		/// </summary>
		public static ExModUnitType Get(string name) => List.FirstOrDefault(t => t.Name == name);

		/// <summary>
		/// Searches the plugin registry kept on ExModUnit rather than List; the as cast yields null
		/// when there is no match or the match is not an ExModUnitType.
		/// </summary>
		public static ExModUnitType GetPluginType(Enum_IExModUnitType e) => ExModUnit.G_Types_Plugins.FirstOrDefault(t=>t.E==e) as ExModUnitType;

		public static ExModUnitType GetPluginType(string name) => ExModUnit.G_Types_Plugins.FirstOrDefault(t => t.Name == name) as ExModUnitType;

		/// <summary>
		/// Relies on GetConfigCode, which returns 0xA1 for Button_L and for every unlisted plugin
		/// type, so several entries can share that code; the first in registry order wins.
		/// </summary>
		public static ExModUnitType GetPlguinTypeFromConfigCode(byte b)=> ExModUnit.G_Types_Plugins.FirstOrDefault(t => t.GetConfigCode() == b) as ExModUnitType;

		public ExModUnitType(Enum_IExModUnitType _e)
		{
			// Created before anything else so the Name getter can always call ContainsKey without
			// a null check.
			nameindevices = new Dictionary<string, string>();
			e = _e;
			// Each listed value gets a series and a device. A value with no case leaves both null,
			// and the register switch below then falls through to default, leaving both lists
			// empty.
			switch (e)
			{
				case Enum_IExModUnitType.Button:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Colera);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					break;
				case Enum_IExModUnitType.Button_I:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.DnOut);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					break;
				case Enum_IExModUnitType.Button_L:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.SOut);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					
					break;
				case Enum_IExModUnitType.Button_H:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.MasterLink);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					
					break;
				case Enum_IExModUnitType.Lamp:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.DIn);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					
					break;
				case Enum_IExModUnitType.Lamp_F:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Seg);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					
					break;
				case Enum_IExModUnitType.Lamp_H:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Task);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					
					break;
				case Enum_IExModUnitType.Lamp_P:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Cefradine);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					
					break;
				case Enum_IExModUnitType.SoundOutput:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.CefaDroxil);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					
					break;
				case Enum_IExModUnitType.Lamp_TASK:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Indichi);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					
					break;
				case Enum_IExModUnitType.Lamp_S:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.DnIn);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					
					break;
				case Enum_IExModUnitType.SegmentDisplay4:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.DOut);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					
					break;
				case Enum_IExModUnitType.LightAlarmOutput:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.PCLink);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					break;
				case Enum_IExModUnitType.LightAlarm2Output:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Lay2Out);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					break;
				case Enum_IExModUnitType.MasterLink:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Mnet);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					break;
				case Enum_IExModUnitType.Coax_Com:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.NetWise);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.MasterLink);
					break;

				// The plugin-named values all use the LocalLink device with false as the second
				// argument, unlike the MasterLink group above.
				case Enum_IExModUnitType.Button_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.DOut);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					
					break;
				case Enum_IExModUnitType.Button_I_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.DIn);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					
					break;
				case Enum_IExModUnitType.Button_L_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.PCLink);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					
					break;
				case Enum_IExModUnitType.Button_H_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Task);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					
					break;
				case Enum_IExModUnitType.Lamp_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.NetIW);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					
					break;
				case Enum_IExModUnitType.Lamp_F_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.DnOut);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					
					break;
				case Enum_IExModUnitType.Lamp_H_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.SOut);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					
					break;
				case Enum_IExModUnitType.Lamp_P_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.MasterLink);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					
					break;
				case Enum_IExModUnitType.SoundOutput_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.CefaDroxil);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					
					break;
				case Enum_IExModUnitType.Lamp_TASK_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Colera);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					
					break;
				case Enum_IExModUnitType.Lamp_S_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Cefradine);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					
					break;
				case Enum_IExModUnitType.SegmentDisplay4_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Indichi);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					
					break;
				case Enum_IExModUnitType.LightAlarmOutput_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.NetWise);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					break;
				case Enum_IExModUnitType.MasterLink_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.SIn);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					break;
				// PC_ values use either the PCLink or the PC device. This matters below, because
				// several register cases and HasInput, HasOutput and HasFilter branch on exactly
				// those two devices.
				case Enum_IExModUnitType.PC_Button:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.DIn);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PCLink, true);
					break;
				case Enum_IExModUnitType.PC_Lamp:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.DIn);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PCLink, false);
					break;
				case Enum_IExModUnitType.PC_SoundOutput:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Task);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PCLink, true);
					break;
				case Enum_IExModUnitType.PC_Lamp_TASK:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Task);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PCLink, false);
					break;
				case Enum_IExModUnitType.PC_Lamp_S:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.PCLink);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, true);
					break;
				case Enum_IExModUnitType.PC_SegmentDisplay4:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.PCLink);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;
				case Enum_IExModUnitType.PC_MasterLink:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Nitroglycerin);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;
				case Enum_IExModUnitType.PC_Nothing:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.CefaDroxil);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;
				case Enum_IExModUnitType.XWire:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Trimetazidine);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;
				case Enum_IExModUnitType.PC_DInF:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.KetoconazoleGroup);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;
				case Enum_IExModUnitType.PC_NetTime:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.DIn);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;

				case Enum_IExModUnitType.PC_NetWise:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.DIn);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;
				case Enum_IExModUnitType.PC_NetIW:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.DOut);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;
				case Enum_IExModUnitType.PC_DelapiniHypochlorite:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.DelapiniHypochlorite);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;
				case Enum_IExModUnitType.PC_Task:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Task);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;
				case Enum_IExModUnitType.PC_IW:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.NetIW);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;
				case Enum_IExModUnitType.PC_Seg:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Seg);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;
				case Enum_IExModUnitType.PC_Wise:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.NetWise);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;
				case Enum_IExModUnitType.PC_Time:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.NetTime);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;
				case Enum_IExModUnitType.PC_Iopamidol:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Iopamidol);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;
				case Enum_IExModUnitType.PC_Nitroglycerin:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Nitroglycerin);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.PC, false);
					break;
				// These three PC_ plugin values go back to LocalLink, so they take the non-PC
				// branches of the register switch.
				case Enum_IExModUnitType.PC_NetTime_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Paracetamole);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					break;
				case Enum_IExModUnitType.PC_NetWise_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.Cefradine);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					break;
				case Enum_IExModUnitType.PC_NetIW_PLUGIN:
					Series = new ExModUnitTypeSeries(Enum_IExModUnitTypeSeries.PCLink_S);
					Device = new ExModUnitTypeDevice(Enum_IExModUnitTypeDevice.LocalLink, false);
					break;
			}
			// Both lists always exist after construction, even when no case adds to them, so
			// UsedRegs never returns null.
			usedregs = new List<Draverio.Common.Params.IExModUnitUsedRegister>();
			usedregs_plugin = new List<Draverio.Common.Params.IExModUnitUsedRegister>();
			// The null-conditional turns a missing series into a null switch value, which matches
			// only default.
			switch (this.Series?.E)
			{
				case Enum_IExModUnitTypeSeries.DIn:
				case Enum_IExModUnitTypeSeries.DOut:
					// Example: Lamp (DIn series, MasterLink device) gets plugin X and Y entries
					// ending in 4, while PC_Lamp (DIn series, PCLink device) takes the else branch
					// and ends in 8. The non-plugin entries are identical in both branches.
					if (Device?.E == Enum_IExModUnitTypeDevice.MasterLink)
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.X), 512, 64, 8));
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 512, 64, 8));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.X), 64, 8, 4));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 64, 8, 4));
					}
					else
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.X), 512, 64, 8));
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 512, 64, 8));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.X), 64, 8, 8));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 64, 8, 8));
					}
					break;
				case Enum_IExModUnitTypeSeries.MasterLink:
					usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.X), 512, 64, 8));
					usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.X), 64, 8, 8));
					break;
				// Only the non-plugin list is filled here, so a plugin variant of a PCLink-series
				// type reports an empty UsedRegs.
				case Enum_IExModUnitTypeSeries.PCLink:
					usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.X), 512, 64, 16));
					break;
				case Enum_IExModUnitTypeSeries.DnOut:
				case Enum_IExModUnitTypeSeries.SOut:
					usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 512, 64, 8));
					usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 64, 8, 8));
					break;
				// Unlike the DIn/DOut cases, Seg and Task put the same 512, 64, 16 entry into both
				// lists.
				case Enum_IExModUnitTypeSeries.Seg:
				case Enum_IExModUnitTypeSeries.Task:
					usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 512, 64, 16));
					usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 512, 64, 16));
					break;
				case Enum_IExModUnitTypeSeries.NetIW:
					usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 512, 64, 12));
					usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 512, 64, 12));
					break;
				case Enum_IExModUnitTypeSeries.NetWise:
					// Example: PC_Wise (PC device) gets AI 120, 10, 8. Coax_Com (MasterLink) and
					// LightAlarmOutput_PLUGIN (LocalLink) fall to the else branch and get AI 100,
					// 10, 8.
					if (this.Device?.E == Enum_IExModUnitTypeDevice.PC || this.Device?.E == Enum_IExModUnitTypeDevice.PCLink)
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 120, 10, 8));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 120, 10, 8));
					}
					else
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 100, 10, 8));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 100, 10, 8));
					}
					break;
				case Enum_IExModUnitTypeSeries.Colera:
				case Enum_IExModUnitTypeSeries.Indichi:
				case Enum_IExModUnitTypeSeries.DnIn:
				case Enum_IExModUnitTypeSeries.SIn:
					// Same PC/PCLink versus other split as NetWise, but the last argument is 4.
					// Button (Colera, MasterLink), for example, gets AI 100, 10, 4 in both lists.
					if (this.Device?.E == Enum_IExModUnitTypeDevice.PC ||this.Device?.E==Enum_IExModUnitTypeDevice.PCLink)
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 120, 10, 4));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 120, 10, 4));
					}
					else
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 100, 10, 4));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 100, 10, 4));
					}
					break;
				case Enum_IExModUnitTypeSeries.Trimetazidine:
				case Enum_IExModUnitTypeSeries.Nitroglycerin:
				case Enum_IExModUnitTypeSeries.DelapiniHypochlorite:
					// These series get two entries, AI and Y. Only the AI entry changes with the
					// device; the Y entry is 512, 64, 4 either way.
					if (this.Device?.E == Enum_IExModUnitTypeDevice.PC || this.Device?.E == Enum_IExModUnitTypeDevice.PCLink)
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 120, 10, 4));
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 512, 64, 4));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 120, 10, 4));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 512, 64, 4));
					}
					else
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 100, 10, 4));
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 512, 64, 4));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 100, 10, 4));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 512, 64, 4));

					}
					break;
				// Example: SoundOutput (MasterLink) gets AI 100, 10, 4 plus AO 100, 10, 2, while
				// PC_Nothing (PC) gets the same pair with 120.
				case Enum_IExModUnitTypeSeries.CefaDroxil:
					if (this.Device?.E == Enum_IExModUnitTypeDevice.PC || this.Device?.E == Enum_IExModUnitTypeDevice.PCLink)
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 120, 10, 4));
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 120, 10, 2));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 120, 10, 4));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 120, 10, 2));
					}
					else
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 100, 10, 4));
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 100, 10, 2));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 100, 10, 4));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 100, 10, 2));

					}
					break;
				// In the constructor above, only PC_NetTime_PLUGIN maps to this series, and its
				// LocalLink device sends it to the 100 branch.
				case Enum_IExModUnitTypeSeries.Paracetamole:
					if (this.Device?.E == Enum_IExModUnitTypeDevice.PC || this.Device?.E == Enum_IExModUnitTypeDevice.PCLink)
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 120, 10, 2));
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 120, 10, 1));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 120, 10, 2));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 120, 10, 1));
					}
					else
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 100, 10, 2));
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 100, 10, 1));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 100, 10, 2));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 100, 10, 1));
					}
					break;
				// Lamp_P, Lamp_S_PLUGIN and PC_NetWise_PLUGIN map here, and none of them uses a PC
				// or PCLink device, so as constructed they all receive AO 100, 10, 2.
				case Enum_IExModUnitTypeSeries.Cefradine:
					if (this.Device?.E == Enum_IExModUnitTypeDevice.PC || this.Device?.E == Enum_IExModUnitTypeDevice.PCLink)
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 120, 10, 2));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 120, 10, 2));
					}
					else
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 100, 10, 2));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 100, 10, 2));

					}
					break;
				// PC_DInF is the only type mapped here, and its PC device selects AO 120, 10, 4.
				case Enum_IExModUnitTypeSeries.KetoconazoleGroup:
					if (this.Device?.E == Enum_IExModUnitTypeDevice.PC || this.Device?.E == Enum_IExModUnitTypeDevice.PCLink)
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 120, 10, 4));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 120, 10, 4));
					}
					else
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 100, 10, 4));
						usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AO), 100, 10, 4));

					}
					break;
				// Like DIn/DOut, the plugin entry uses 64, 8 where the non-plugin entry uses 512,
				// 64.
				case Enum_IExModUnitTypeSeries.PCLink_S:
					usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 512, 64, 4));
					usedregs_plugin.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.Y), 64, 8, 4));
					break;
				// Only a PC device adds an entry, and only to the non-plugin list. PC_Time, for
				// example, gets one AI 120, 10, 8 entry; any other device leaves both lists empty.
				case Enum_IExModUnitTypeSeries.NetTime:
				case Enum_IExModUnitTypeSeries.Iopamidol:
					if (this.Device?.E == Enum_IExModUnitTypeDevice.PC)
					{
						usedregs.Add(new ExModUnitUsedRegister(ValBaseType.Get(Enum_IValBaseType.AI), 120, 10, 8));
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Returns Name, so the text shown can change with the current device.
		/// </summary>
		public override string ToString() => Name;

		public Enum_IExModUnitType E => e;

		/// <summary>
		/// Reassigning Series or Device later does not rebuild the register lists; those were
		/// computed once in the constructor.
		/// </summary>
		public ExModUnitTypeSeries Series
		{
			get => series;
			set => series = value;
		}

		/// <summary>
		/// The explicit interface setter casts, so passing any other IExModUnitTypeSeries
		/// implementation throws InvalidCastException.
		/// </summary>
		IExModUnitTypeSeries IExModUnitType.Series
		{
			get=>Series;
			set=> Series = (ExModUnitTypeSeries)value;
		}

		public ExModUnitTypeDevice Device
		{
			get => device;
			set => device = value;
		}

		IExModUnitTypeDevice IExModUnitType.Device
		{
			get=>Device;
			set=> Device = (ExModUnitTypeDevice)value;
		}

		public bool IsUsed
		{
			get => isused;
			set => isused = value;
		}

		public string Name
		{
			// Prefers ProParams.NewDevice, then the application program's device. If that device's
			// Name is a key in nameindevices, the mapped name is returned; otherwise the assigned
			// name, and if that is null, the enum value's text.
			get => (ProParams?.NewDevice ?? Draverio.Common.App.MC?.Pro?.Device) is Draverio.Common.Programs.Devices.IDevice d && nameindevices.ContainsKey(d.Name) ? nameindevices[d.Name] : (name ?? this.e.ToString());
			set => name = value;
		}
		private string name;

		/// <summary>
		/// Exposes the dictionary itself rather than a copy, so entries added by callers
		/// immediately change what Name returns for that device.
		/// </summary>
		public Dictionary<string, string> NameInDevices => nameindevices;
		private Dictionary<string, string> nameindevices;

		public string PluginName
		{
			get => pluginname;
			set => pluginname = value;
		}
		private string pluginname;

		/// <summary>
		/// Picks the plugin list when IsPlugin is true. Both lists come from the same constructor,
		/// so a plugin instance returns its own constructor-built plugin list and never the
		/// usedregs copied into it by ToPlugin.
		/// </summary>
		public IList<IExModUnitUsedRegister> UsedRegs
		{
			get
			{
				if (isplugin)
				{
					return usedregs_plugin;
				}
				return usedregs;
			}
		}
		private List<IExModUnitUsedRegister> usedregs;
		private List<IExModUnitUsedRegister> usedregs_plugin;

		public bool HasInput
		{
			get
			{
				// Dereferences Series and Device without null checks, so this needs a type that
				// the constructor mapped. Example: SoundOutput (CefaDroxil, MasterLink) returns
				// true, while PC_Nothing (CefaDroxil, PC) returns false.
				switch (Series.E)
				{
					case Enum_IExModUnitTypeSeries.Colera:
					case Enum_IExModUnitTypeSeries.Indichi:
					case Enum_IExModUnitTypeSeries.DnIn:
					case Enum_IExModUnitTypeSeries.SIn:
						return true;
					case Enum_IExModUnitTypeSeries.CefaDroxil:
					case Enum_IExModUnitTypeSeries.Paracetamole:
					case Enum_IExModUnitTypeSeries.Trimetazidine:
					case Enum_IExModUnitTypeSeries.Nitroglycerin:
					case Enum_IExModUnitTypeSeries.DelapiniHypochlorite:
						if (this.Device.E == Enum_IExModUnitTypeDevice.PC)
						{
							return false;
						}
						return true;
				}
				return false;
			}
		}

		public bool HasOutput
		{
			get
			{
				// Only three series can report output, and only off a PC device.
				// SoundOutput_PLUGIN (CefaDroxil, LocalLink) is true; PC_Nothing is false.
				switch (Series.E)
				{
					case Enum_IExModUnitTypeSeries.Cefradine:
					case Enum_IExModUnitTypeSeries.CefaDroxil:
					case Enum_IExModUnitTypeSeries.Paracetamole:
						if (this.Device.E == Enum_IExModUnitTypeDevice.PC)
						{
							return false;
						}
						return true;
				}
				return false;
			}
		}

		public bool HasFilter
		{
			get
			{
				// Example: LightAlarmOutput (PCLink series, MasterLink device) returns true, while
				// PC_Lamp_S (PCLink series, PC device) returns false because of its device.
				switch (Series.E)
				{
					case Enum_IExModUnitTypeSeries.MasterLink:
					case Enum_IExModUnitTypeSeries.DIn:
					case Enum_IExModUnitTypeSeries.DOut:
					case Enum_IExModUnitTypeSeries.PCLink:
					case Enum_IExModUnitTypeSeries.Lay2Out:
					case Enum_IExModUnitTypeSeries.Mnet:
						if (this.Device?.E == Enum_IExModUnitTypeDevice.PCLink || this.Device?.E == Enum_IExModUnitTypeDevice.PC)
						{
							return false;
						}
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Starts false and nothing in this class sets it, so ToPlugin returns null until a caller
		/// enables it.
		/// </summary>
		public bool CanAsPlugin
		{
			get => canasplugin;
			set => canasplugin = value;
		}
		private bool canasplugin;

		public bool IsPlugin
		{
			get => isplugin;
			set => isplugin = value;
		}
		private bool isplugin;
		public bool IsInputEnabled
		{
			get
			{
				// Depends only on the enum value, not on series or device; just these three types
				// report input as disabled.
				switch (e)
				{
					case Enum_IExModUnitType.PC_MasterLink:
					case Enum_IExModUnitType.PC_Nothing:
					case Enum_IExModUnitType.XWire:
						return false;
				}
				return true;
			}
		}
		public bool IsOutputEnabled
		{
			get
			{
				// PC_Nothing is the only type whose output is disabled.
				switch (e)
				{
					case Enum_IExModUnitType.PC_Nothing:
						return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Checks run in order: types that cannot be plugins get null, a plugin instance returns
		/// itself, and otherwise the cached variant is reused, so repeated calls on one instance
		/// yield the same object.
		/// </summary>
		public IExModUnitType ToPlugin()
		{
			if (!CanAsPlugin)
			{
				return null;
			}
			if (this.IsPlugin)
			{
				return this;
			}
			if (plugintype != null)
			{
				return plugintype;
			}
			// Running the constructor again rebuilds both register lists for this enum value
			// before the fields below are overwritten.
			var n = new ExModUnitType(e);
			// The new instance shares the same series and device objects as this one rather than
			// receiving fresh copies.
			n.series = series;
			n.device = device;
			// Both name and pluginname take this instance's pluginname. If that is null, the
			// variant's Name falls back to the device map or the enum text.
			n.name = n.pluginname = pluginname;
			// ToList makes a separate list holding the same register objects, so adding to or
			// removing from one list does not affect the other.
			n.usedregs = usedregs.ToList();
			n.canasplugin = canasplugin;
			n.isplugin = true;
			// Cached on the non-plugin instance so later ToPlugin calls return this object.
			this.plugintype = n;
			return n;
		}
		private ExModUnitType plugintype;

		/// <summary>
		/// A non-plugin type's code is simply its enum value converted to byte. Plugin types use
		/// the fixed codes below instead.
		/// </summary>
		public byte GetConfigCode()
		{
			if (!IsPlugin)
			{
				return (byte)E;
			}
			// Codes run from 0xA1 to 0xAA. Button_L and every value without its own case share
			// 0xA1, which is why reverse lookup by code can be ambiguous.
			switch (E)
			{
				case Enum_IExModUnitType.Button_L:
					return 0xA1;
				case Enum_IExModUnitType.Button_H:
					return 0xA2;
				case Enum_IExModUnitType.Button:
					return 0xA3;
				case Enum_IExModUnitType.Lamp:
					return 0xA4;
				case Enum_IExModUnitType.Lamp_S:
					return 0xA5;
				case Enum_IExModUnitType.Lamp_TASK:
					return 0xA6;
				case Enum_IExModUnitType.PC_NetTime_PLUGIN:
					return 0xA7;
				case Enum_IExModUnitType.PC_NetWise_PLUGIN:
					return 0xA8;
				case Enum_IExModUnitType.PC_NetIW_PLUGIN:
					return 0xA9;
				case Enum_IExModUnitType.MasterLink_PLUGIN:
					return 0xAA;
				default:
					return 0xA1;
			}
		}
	}
}
