/*
 * Keeps the retentive register ranges for a project: a start and a length for each of M, D, S and
 * C and for three CV areas, plus a NotClear flag. Each start has minimum and maximum limits read
 * from the parent project's device holding table, with fixed fallbacks when there is no device.
 * Each setter raises PropertyChanged for its own name and for a paired limit. Values are read from
 * XML and binary streams and moved both ways through section headers, communication data and
 * system registers FSD150 to FSD164. Only Load(IHoldParams) goes through the setters; the other
 * loads write fields directly and raise no notifications.
 */
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Params
{
	//
	// 保持寄存器定义参数类
	public class HoldParams : IHoldParams, IDisposable, INotifyPropertyChanged
	{
		private ProjectParams parent;
		/// <summary>
		/// Each pair below is a range start and its length; Contains treats a range as running from
		/// the start up to, but excluding, start plus length, so a zero length is an empty range.
		/// </summary>
		private int m0;
		private int nm;
		private int d0;
		private int nd;
		private int s0;
		private int ns;
		private int c0;
		private int nc;
		private int cv0;
		private int ncv0;
		private int cv200;
		private int ncv200;
		private int cv235;
		private int ncv235;
		private bool notclear;

		//
		// 构造与析构
		public HoldParams(ProjectParams _parent)
		{
			// IvNewDevice runs while every range is still zero, so it only clamps the zero starts
			// into the device limits; the defaults below are then set without clamping.
			this.Parent = _parent;
			this.IvNewDevice();
			//
			this.M0 = 7500;
			this.D0 = 7500;
			this.NotClear = true;
		}
		/// <summary>
		/// Dropping the parent makes HoldingCapacity null, so every limit property falls back to
		/// its fixed default.
		/// </summary>
		public void Dispose() => this.Parent = null;

		//
		// 特性
		public ProjectParams Parent { get { return this.parent; } set { this._SetParent(value); } }
		IProjectParams IHoldParams.Parent { get { return this.Parent; } set { this.Parent = (ProjectParams) value; } }
		// - 最大配置
		public IDeviceHolding HoldingCapacity { get { return this.parent?.NewDevice?.Holding; } }
		public int M0 { get { return this.m0; } set { this._SetM0(value); } }
		public int NM { get { return this.nm; } set { this._SetNM(value); } }
		public int D0 { get { return this.d0; } set { this._SetD0(value); } }
		public int ND { get { return this.nd; } set { this._SetND(value); } }
		public int S0 { get { return this.s0; } set { this._SetS0(value); } }
		public int NS { get { return this.ns; } set { this._SetNS(value); } }
		public int C0 { get { return this.c0; } set { this._SetC0(value); } }
		public int NC { get { return this.nc; } set { this._SetNC(value); } }
		public int CV0 { get { return this.cv0; } set { this._SetCV0(value); } }
		public int NCV0 { get { return this.ncv0; } set { this._SetNCV0(value); } }
		public int CV200 { get { return this.cv200; } set { this._SetCV200(value); } }
		public int NCV200 { get { return this.ncv200; } set { this._SetNCV200(value); } }
		public int CV235 { get { return this.cv235; } set { this._SetCV235(value); } }
		public int NCV235 { get { return this.ncv235; } set { this._SetNCV235(value); } }
		public bool NotClear { get { return this.notclear; } set { this._SetNotClear(value); } }

		//
		// GetHoldingItem
		protected IDeviceHoldingItem GetHoldingItem(Enum_IValBaseType e) => this.HoldingCapacity?.Items?.FirstOrDefault(item => item?.Core?.E == e);
		/// <summary>
		/// Variant for the CV base type only, which has several holding items told apart by their
		/// own kind, such as Normal, CV200 and CV235.
		/// </summary>
		protected IDeviceHoldingItem GetHoldingItem(Enum_IDeviceHoldingItem e) => this.HoldingCapacity?.Items?.FirstOrDefault(item => item?.Core?.E == Enum_IValBaseType.CV && item?.E == e);
		//
		// - 最大值
		public int M0_Mininum { get { return this.GetHoldingItem(Enum_IValBaseType.M)?.Start ?? 0; } }
		public int M0_Maxinum { get { return this.GetHoldingItem(Enum_IValBaseType.M)?.End ?? 7999; } }
		public int NM_Mininum { get { return 0; } }
		/// <summary>
		/// The length limit is the smaller of the area's capacity and the room left after the
		/// start. For example, with no device and M0 = 7500, this is Min(8000, 7999 - 7500 + 1) =
		/// 500.
		/// </summary>
		public int NM_Maxinum { get { return Math.Min(this.GetHoldingItem(Enum_IValBaseType.M)?.Capacity ?? 8000, this.M0_Maxinum - this.M0 + 1); } }
		public int D0_Mininum { get { return this.GetHoldingItem(Enum_IValBaseType.D)?.Start ?? 0; } }
		public int D0_Maxinum { get { return this.GetHoldingItem(Enum_IValBaseType.D)?.End ?? 7999; } }
		public int ND_Mininum { get { return 0; } }
		public int ND_Maxinum { get { return Math.Min(this.GetHoldingItem(Enum_IValBaseType.D)?.Capacity ?? 8000, this.D0_Maxinum - this.D0 + 1); } }
		public int S0_Mininum { get { return this.GetHoldingItem(Enum_IValBaseType.S)?.Start ?? 0; } }
		public int S0_Maxinum { get { return this.GetHoldingItem(Enum_IValBaseType.S)?.End ?? 999; } }
		public int NS_Mininum { get { return 0; } }
		/// <summary>
		/// S and CV lengths are bounded only by the room after the start, with no capacity term;
		/// with no device and S0 = 900, the limit is 999 - 900 + 1 = 100.
		/// </summary>
		public int NS_Maxinum { get { return this.S0_Maxinum - this.S0 + 1; } }
		public int CV0_Mininum { get { return this.GetHoldingItem(Enum_IDeviceHoldingItem.Normal)?.Start ?? 0; } }
		public int CV0_Maxinum { get { return this.GetHoldingItem(Enum_IDeviceHoldingItem.Normal)?.End ?? 999; } }
		public int NCV0_Mininum { get { return 0; } }
		public int NCV0_Maxinum { get { return this.CV0_Maxinum - this.CV0 + 1; } }
		public int CV200_Mininum { get { return this.GetHoldingItem(Enum_IDeviceHoldingItem.CV200)?.Start ?? 0; } }
		public int CV200_Maxinum { get { return this.GetHoldingItem(Enum_IDeviceHoldingItem.CV200)?.End ?? 999; } }
		public int NCV200_Mininum { get { return 0; } }
		public int NCV200_Maxinum { get { return this.CV200_Maxinum - this.CV200 + 1; } }
		public int CV235_Mininum { get { return this.GetHoldingItem(Enum_IDeviceHoldingItem.CV235)?.Start ?? 0; } }
		public int CV235_Maxinum { get { return this.GetHoldingItem(Enum_IDeviceHoldingItem.CV235)?.End ?? 999; } }
		public int NCV235_Mininum { get { return 0; } }
		public int NCV235_Maxinum { get { return this.CV235_Maxinum - this.CV235 + 1; } }

		//
		// Impl
		protected void _SetParent(ProjectParams value) { this.parent = value; this.IvProp("Parent"); }
		/// <summary>
		/// Changing a start or length also raises a change notice for the named limit property, so
		/// bound views read it again. The value itself is stored without any range check.
		/// </summary>
		protected void _SetM0(int value) { this.m0 = value; this.IvProp("M0"); this.IvProp("NM_Maxinum"); }
		protected void _SetNM(int value) { this.nm = value; this.IvProp("NM"); this.IvProp("M0_Maxinum"); }
		protected void _SetD0(int value) { this.d0 = value; this.IvProp("D0"); this.IvProp("ND_Maxinum"); }
		protected void _SetND(int value) { this.nd = value; this.IvProp("ND"); this.IvProp("D0_Maxinum"); }
		protected void _SetS0(int value) { this.s0 = value; this.IvProp("S0"); this.IvProp("NS_Maxinum"); }
		protected void _SetNS(int value) { this.ns = value; this.IvProp("NS"); this.IvProp("S0_Maxinum"); }
		protected void _SetC0(int value) { this.c0 = value; this.IvProp("C0"); this.IvProp("NC_Maxinum"); }
		protected void _SetNC(int value) { this.nc = value; this.IvProp("NC"); this.IvProp("C0_Maxinum"); }
		protected void _SetCV0(int value) { this.cv0 = value; this.IvProp("CV0"); this.IvProp("NCV0_Maxinum"); }
		protected void _SetNCV0(int value) { this.ncv0 = value; this.IvProp("NCV0"); this.IvProp("CV0_Maxinum"); }
		protected void _SetCV200(int value) { this.cv200 = value; this.IvProp("CV200"); this.IvProp("NCV200_Maxinum"); }
		protected void _SetNCV200(int value) { this.ncv200 = value; this.IvProp("NCV200"); this.IvProp("CV200_Maxinum"); }
		protected void _SetCV235(int value) { this.cv235 = value; this.IvProp("CV235"); this.IvProp("NCV235_Maxinum"); }
		protected void _SetNCV235(int value) { this.ncv235 = value; this.IvProp("NCV235"); this.IvProp("CV235_Maxinum"); }
		protected void _SetNotClear(bool value) { this.notclear = value; this.IvProp("NotClear"); }

		//
		// IO
		public void Save(XElement xe)
		{
		}
		public void Load(XElement xe)
		{
			// Each read passes the current field value as the fallback argument to GetI or GetB.
			this.m0 = xe.GetI("MStartAddr", this.m0);
			this.nm = xe.GetI("MLength", this.nm);
			this.d0 = xe.GetI("DStartAddr", this.d0);
			this.nd = xe.GetI("DLength", this.nd);
			this.s0 = xe.GetI("SStartAddr", this.s0);
			this.ns = xe.GetI("SLength", this.ns);
			this.cv0 = xe.GetI("CVStartAddr", this.cv0);
			this.ncv0 = xe.GetI("CVLength", this.ncv0);
			this.notclear = xe.GetB("NotClear", this.notclear);
		}
		public void Save(BinaryWriter bw)
		{
		}
		public void Load(BinaryReader br)
		{
			// Reads a base block of eight 32-bit values and a boolean. The CV200 pair, and after
			// it the CV235 pair, are read only while TryLeave returns false; otherwise the later
			// pairs keep their current values.
			br.Enter();
			this.m0 = br.ReadInt32();
			this.nm = br.ReadInt32();
			this.d0 = br.ReadInt32();
			this.nd = br.ReadInt32();
			this.s0 = br.ReadInt32();
			this.ns = br.ReadInt32();
			this.cv0 = br.ReadInt32();
			this.ncv0 = br.ReadInt32();
			this.notclear = br.ReadBoolean();
			if (br.TryLeave())
				return;
			this.cv200 = br.ReadInt32();
			this.ncv200 = br.ReadInt32();
			if (br.TryLeave())
				return;
			this.cv235 = br.ReadInt32();
			this.ncv235 = br.ReadInt32();
			br.Leave();
		}
		public void Save(HoldingSectionHeader header)
		{
			// Each int is cast to short; in C#'s default unchecked context a value above 32767
			// wraps, so for example 40000 becomes -25536.
			header.wMStart = (short) this.m0;
			header.wMLength = (short) this.nm;
			header.wDStart = (short) this.d0;
			header.wDLength = (short) this.nd;
			header.wSStart = (short) this.s0;
			header.wSLength = (short) this.ns;
			header.wCVStart = (short) this.cv0;
			header.wCVLength = (short) this.ncv0;
			header.wCV32LowStart = (short) this.cv200;
			header.wCV32LowLength = (short) this.ncv200;
			header.wCV32HighStart = (short) this.cv235;
			header.wCV32HighLength = (short) this.ncv235;
			header.bNotClear = (byte)(this.notclear ? 1 : 0);
			//
			if (header is HoldParamsHeader_V3)
			{
				var _header = header as HoldParamsHeader_V3;
				_header.dwC0 = this.c0;
				_header.dwNC = this.nc;
			}
		}
		public void Load(HoldingSectionHeader header)
		{
			// The shorts widen to int keeping their sign, so a stored -1 loads as -1.
			this.m0 = header.wMStart;
			this.nm = header.wMLength;
			this.d0 = header.wDStart;
			this.nd = header.wDLength;
			this.s0 = header.wSStart;
			this.ns = header.wSLength;
			this.cv0 = header.wCVStart;
			this.ncv0 = header.wCVLength;
			this.cv200 = header.wCV32LowStart;
			this.ncv200 = header.wCV32LowLength;
			this.cv235 = header.wCV32HighStart;
			this.ncv235 = header.wCV32HighLength;
			// Any nonzero byte counts as true.
			this.notclear = (header.bNotClear > 0) ? true : false;
			//
			if (header is HoldParamsHeader_V3)
			{
				var _header = header as HoldParamsHeader_V3;
				this.c0 = _header.dwC0;
				this.nc = _header.dwNC;
			}
		}
		public void Load(IHoldParams that)
		{
			// Goes through the property setters, so unlike the other loads each value raises
			// PropertyChanged together with its paired limit notice.
			this.M0 = that.M0;
			this.NM = that.NM;
			this.D0 = that.D0;
			this.ND = that.ND;
			this.S0 = that.S0;
			this.NS = that.NS;
			this.C0 = that.C0;
			this.NC = that.NC;
			this.CV0 = that.CV0;
			this.NCV0 = that.NCV0;
			this.CV200 = that.CV200;
			this.NCV200 = that.NCV200;
			this.CV235 = that.CV235;
			this.NCV235 = that.NCV235;
			this.NotClear = that.NotClear;
		}
		public void Save0(ICommProjectData data)
		{
			// Writes the four base ranges as shorts, and Load0 reads them back in the same order,
			// so the two must change together. Save1/Load1 and Save2/Load2 carry the CV200 and
			// CV235 pairs as separate groups.
			data.WriteShort((short) this.m0);
			data.WriteShort((short) this.nm);
			data.WriteShort((short) this.d0);
			data.WriteShort((short) this.nd);
			data.WriteShort((short) this.s0);
			data.WriteShort((short) this.ns);
			data.WriteShort((short) this.cv0);
			data.WriteShort((short) this.ncv0);
		}
		public void Load0(ICommProjectData data)
		{
			this.m0 = data.ReadShort();
			this.nm = data.ReadShort();
			this.d0 = data.ReadShort();
			this.nd = data.ReadShort();
			this.s0 = data.ReadShort();
			this.ns = data.ReadShort();
			this.cv0 = data.ReadShort();
			this.ncv0 = data.ReadShort();
		}
		public void Save1(ICommProjectData data)
		{
			data.WriteShort((short) this.cv200);
			data.WriteShort((short) this.ncv200);
		}
		public void Load1(ICommProjectData data)
		{
			this.cv200 = data.ReadShort();
			this.ncv200 = data.ReadShort();
		}
		public void Save2(ICommProjectData data)
		{
			data.WriteShort((short) this.cv235);
			data.WriteShort((short) this.ncv235);
		}
		public void Load2(ICommProjectData data)
		{
			this.cv235 = data.ReadShort();
			this.ncv235 = data.ReadShort();
		}
		/// <summary>
		/// Writes to system registers FSD150 to FSD164: NotClear first as 1 or 0, then D before M,
		/// an order that differs from the header's. Load reads the same register for each field.
		/// </summary>
		public void Save(IValSystem vs)
		{
			vs.Write(vs["FSD150"], (short)(this.NotClear ? 1 : 0));
			vs.Write(vs["FSD151"], (short) this.d0);
			vs.Write(vs["FSD152"], (short) this.nd);
			vs.Write(vs["FSD153"], (short) this.m0);
			vs.Write(vs["FSD154"], (short) this.nm);
			vs.Write(vs["FSD155"], (short) this.s0);
			vs.Write(vs["FSD156"], (short) this.ns);
			vs.Write(vs["FSD157"], (short) this.c0);
			vs.Write(vs["FSD158"], (short) this.nc);
			vs.Write(vs["FSD159"], (short) this.cv0);
			vs.Write(vs["FSD160"], (short) this.ncv0);
			vs.Write(vs["FSD161"], (short) this.cv200);
			vs.Write(vs["FSD162"], (short) this.ncv200);
			vs.Write(vs["FSD163"], (short) this.cv235);
			vs.Write(vs["FSD164"], (short) this.ncv235);
		}
		public void Load(IValSystem vs)
		{
			// Any positive value counts as NotClear; zero or a negative value reads as false.
			this.notclear = vs.Read<short>(vs["FSD150"]) > 0;
			this.d0 = vs.Read<short>(vs["FSD151"]);
			this.nd = vs.Read<short>(vs["FSD152"]);
			this.m0 = vs.Read<short>(vs["FSD153"]);
			this.nm = vs.Read<short>(vs["FSD154"]);
			this.s0 = vs.Read<short>(vs["FSD155"]);
			this.ns = vs.Read<short>(vs["FSD156"]);
			this.c0 = vs.Read<short>(vs["FSD157"]);
			this.nc = vs.Read<short>(vs["FSD158"]);
			this.cv0 = vs.Read<short>(vs["FSD159"]);
			this.ncv0 = vs.Read<short>(vs["FSD160"]);
			this.cv200 = vs.Read<short>(vs["FSD161"]);
			this.ncv200 = vs.Read<short>(vs["FSD162"]);
			this.cv235 = vs.Read<short>(vs["FSD163"]);
			this.ncv235 = vs.Read<short>(vs["FSD164"]);
		}
		public bool Contains(IValStore store)
		{
			// Dispatches on the store's base type; a null store, a null base or any other type
			// gives false.
			switch (store?.Bas?.E)
			{
				case Enum_IValBaseType.D:
					// The start is inclusive and the end exclusive: with D0 = 7500 and ND = 500,
					// indexes 7500 to 7999 match and 8000 does not.
					return (store.Idx >= this.D0) && (store.Idx < this.D0 + this.ND);
				case Enum_IValBaseType.M:
					return (store.Idx >= this.M0) && (store.Idx < this.M0 + this.NM);
				case Enum_IValBaseType.S:
					return (store.Idx >= this.S0) && (store.Idx < this.S0 + this.NS);
				case Enum_IValBaseType.C:
					return (store.Idx >= this.C0) && (store.Idx < this.C0 + this.NC);
				case Enum_IValBaseType.CV:
					// A CV index matches if it lies in any of the three CV ranges, checked in
					// turn.
					if ((store.Idx >= this.CV0) && (store.Idx < this.CV0 + this.NCV0))
						return true;
					if ((store.Idx >= this.CV200) && (store.Idx < this.CV200 + this.NCV200))
						return true;
					if ((store.Idx >= this.CV235) && (store.Idx < this.CV235 + this.NCV235))
						return true;
					return false;
			}
			return false;
		}

		//
		// INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;
		protected void IvProp(string name) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

		//
		// Internal
		internal void IvNewDevice()
		{
			// Fits each range into the current device limits. It turns the range into first and
			// last indexes, clamps both ends separately into the start limits, then rebuilds the
			// length.
			int d0 = this.D0;
			int d1 = this.D0 + this.ND - 1;
			int m0 = this.M0;
			int m1 = this.M0 + this.NM - 1;
			int s0 = this.S0;
			int s1 = this.S0 + this.NS - 1;
			int cv0 = this.CV0;
			int cv1 = this.CV0 + this.NCV0 - 1;
			int cv200 = this.CV200;
			int cv200B = this.CV200 + this.NCV200 - 1;
			int cv235 = this.CV235;
			int cv235B = this.CV235 + this.NCV235 - 1;
			// For example, with D0 = 7500, ND = 1000 and a device D end of 7999, d1 = 8499 clamps
			// to 7999 and the length becomes 7999 - 7500 + 1 = 500.
			d0 = Math.Min(Math.Max(d0, this.D0_Mininum), this.D0_Maxinum);
			d1 = Math.Min(Math.Max(d1, this.D0_Mininum), this.D0_Maxinum);
			m0 = Math.Min(Math.Max(m0, this.M0_Mininum), this.M0_Maxinum);
			m1 = Math.Min(Math.Max(m1, this.M0_Mininum), this.M0_Maxinum);
			s0 = Math.Min(Math.Max(s0, this.S0_Mininum), this.S0_Maxinum);
			s1 = Math.Min(Math.Max(s1, this.S0_Mininum), this.S0_Maxinum);
			cv0 = Math.Min(Math.Max(cv0, this.CV0_Mininum), this.CV0_Maxinum);
			cv1 = Math.Min(Math.Max(cv1, this.CV0_Mininum), this.CV0_Maxinum);
			cv200 = Math.Min(Math.Max(cv200, this.CV200_Mininum), this.CV200_Maxinum);
			cv200B = Math.Min(Math.Max(cv200B, this.CV200_Mininum), this.CV200_Maxinum);
			cv235 = Math.Min(Math.Max(cv235, this.CV235_Mininum), this.CV235_Maxinum);
			cv235B = Math.Min(Math.Max(cv235B, this.CV235_Mininum), this.CV235_Maxinum);
			// A zero length is kept at zero, because its end index of start - 1 could clamp up to
			// the start and give a length of 1. Math.Max stops a reversed pair from producing a
			// negative length.
			this.D0 = d0;
			this.ND = this.ND == 0 ? 0 : Math.Max(0, d1 - d0 + 1);
			this.M0 = m0;
			this.NM = this.NM == 0 ? 0 : Math.Max(0, m1 - m0 + 1);
			this.S0 = s0;
			this.NS = this.NS == 0 ? 0 : Math.Max(0, s1 - s0 + 1);
			this.CV0 = cv0;
			this.NCV0 = this.NCV0 == 0 ? 0 : Math.Max(0, cv1 - cv0 + 1);
			this.CV200 = cv200;
			this.NCV200 = this.NCV200 == 0 ? 0 : Math.Max(0, cv200B - cv200 + 1);
			this.CV235 = cv235;
			this.NCV235 = this.NCV235 == 0 ? 0 : Math.Max(0, cv235B - cv235 + 1);
		}
	}
}
