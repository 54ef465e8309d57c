/*
 * Defines a PID control extension instruction for ladder programs. It holds four ladder values
 * (parameter block address, process input, control output and setpoint), a selected loop and mode,
 * and a list of parameter items whose addresses are offsets from the parameter block. Static state
 * is shared by every instance: ten loops, a one-entry mode list and the value types, which are
 * built by the first constructor call that gets a non-null parent. Data moves between this object
 * and a ladder unit's operands through Save(ILadUnit) and Load(ILadUnit) in a fixed operand order.
 * The output value switches between word and bool types whenever its current type reports an
 * error.
 */
using Draverio.Common.Collection;
using Draverio.Common.Comm.Datas;
using Draverio.Common.IO;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.PIDs
{
	/// <summary>
	/// PID控制器扩展指令
	/// </summary>
	public class PID : ILadEx, INotifyPropertyChanged
	{
		/// <summary>
		/// 用于PID的控制回路的ID列表
		/// </summary>
		public static List<PIDLoop> _G_Loops = null;
		/// <summary>
		/// 用于PID控制器的模式
		/// </summary>
		public static List<PIDMode> _G_Modes = null;
		/// <summary>
		/// 用于PID的控制参数的地址
		/// </summary>
		public static ILadValType ValType_Address = null;
		/// <summary>
		/// 用于PID的过程变量的地址
		/// </summary>
		public static ILadValType ValType_Input = null;
		/// <summary>
		/// 用于PID控制器的控制变量的地址（布尔型）
		/// </summary>
		public static ILadValType ValType_Output_Bool = null;
		/// <summary>
		/// 用于PID控制器的控制变量的地址（字型）
		/// </summary>
		public static ILadValType ValType_Output_DWord = null;
		/// <summary>
		/// 设置的值的类型
		/// </summary>
		public static ILadValType ValType_Target = null;
		/// <summary>
		/// 初始化
		/// </summary>
		static PID()
		{
			_G_Loops = new List<PIDLoop>();
			_G_Modes = new List<PIDMode>() { new PIDMode(Enum_PIDMode.Handle), };
			// Loop IDs 0 to 9 are the only values that Load(ILadUnit) can match the first operand
			// against.
			for (int i = 0; i < 10; i++)
			{
				var _loop = new PIDLoop(i);
				_G_Loops.Add(_loop);
			}
		}
		//构造----------------------------------------------------------------------------------------
		public PID(ILadUnit _parent)
		{
			if (_parent != null)
			{
				// Each ?? keeps a type that already exists, so the types come from the first
				// non-null parent and every later instance reuses them. Each type lists the
				// address forms it accepts.
				ValType_Address = ValType_Address ?? _parent.CreateValType(Enum_IValDataType.WORD, "D0");
				ValType_Input = ValType_Input ?? _parent.CreateValType(Enum_IValDataType.FLOAT, "D0", "AI0");
				ValType_Output_Bool = ValType_Output_Bool ?? _parent.CreateValType(Enum_IValDataType.BOOL, "Y000", "M0");
				ValType_Output_DWord = ValType_Output_DWord ?? _parent.CreateValType(Enum_IValDataType.WORD, "D0", "AO0");
				ValType_Target = ValType_Target ?? _parent.CreateValType(Enum_IValDataType.FLOAT, "D0", "AI0", "AO0", "K0");
			}
			this.Parent = _parent;
			if (this.Parent != null)
			{
				// The output starts with the word type. The default texts are set before the
				// handlers are attached, so these assignments do not trigger the handlers.
				this.address = this.Parent.CreateVal(ValType_Address);
				this.input = this.Parent.CreateVal(ValType_Input);
				this.output = this.Parent.CreateVal(ValType_Output_DWord);
				this.target = this.Parent.CreateVal(ValType_Target);
				this.address.Text = "D1000";
				this.input.Text = "AI0";
				this.output.Text = "AO0";
				this.target.Text = "K0";
				// A change to the address text refreshes every item's computed Address. A change
				// to the output text re-checks the output type.
				this.address.PropertyChanged += OnAddressPropertyChanged;
				this.output.PropertyChanged += OnOutputPropertyChanged;
			}
			// Items are created even when there is no parent. Entries with Float range are spaced
			// two offsets apart; the rest are one apart, from offset 14 to 17.
			items = new List<PIDItem>();
			items.Add(new PIDItem(this, 00, Enum_PIDParameter.KP, Enum_PIDAccessable.Input, Enum_PIDRange.Float));
			items.Add(new PIDItem(this, 02, Enum_PIDParameter.TI, Enum_PIDAccessable.Input, Enum_PIDRange.Float));
			items.Add(new PIDItem(this, 04, Enum_PIDParameter.TS, Enum_PIDAccessable.Input, Enum_PIDRange.Float));
			items.Add(new PIDItem(this, 06, Enum_PIDParameter.DeadZone, Enum_PIDAccessable.Input, Enum_PIDRange.Float));
			items.Add(new PIDItem(this, 08, Enum_PIDParameter.SampleTime, Enum_PIDAccessable.Input, Enum_PIDRange.Float));
			items.Add(new PIDItem(this, 10, Enum_PIDParameter.Mininum, Enum_PIDAccessable.Input, Enum_PIDRange.Float));
			items.Add(new PIDItem(this, 12, Enum_PIDParameter.Maxinum, Enum_PIDAccessable.Input, Enum_PIDRange.Float));
			items.Add(new PIDItem(this, 14, Enum_PIDParameter.Direction, Enum_PIDAccessable.Input, Enum_PIDRange.From0to1));
			items.Add(new PIDItem(this, 15, Enum_PIDParameter.SelfAdjust, Enum_PIDAccessable.InputAndOutput, Enum_PIDRange.From0to2));
			items.Add(new PIDItem(this, 16, Enum_PIDParameter.SampleNumber, Enum_PIDAccessable.Input, Enum_PIDRange.Word));
			items.Add(new PIDItem(this, 17, Enum_PIDParameter.OutputVolume, Enum_PIDAccessable.Output, Enum_PIDRange.From0to1));
		}
		//基本属性------------------------------------------------------------------------------------
		//是否脉冲表
		public bool IsPlsTable { get { return false; } }
		//是否脉冲区
		public bool IsPlsBlock { get { return false; } }
		//是否分配了脉冲输出ID
		public bool IsPlsIdUsed { get { return false; } }
		//是否使用了文件
		public bool IsFileUsed { get { return false; } }
		//所属
		private ILadUnit parent;
		public ILadUnit Parent
		{
			get { return this.parent; }
			// The setter raises PropertyChanged, so bound views see the change.
			set { this._SetParent(value); }
		}
		protected virtual void _SetParent(ILadUnit value)
		{
			this.parent = value;
			this.IvProp(nameof(this.Parent));
		}
		//当期控制回路的ID
		private PIDLoop loop;
		public PIDLoop Loop
		{
			get { return this.loop; }
			set { this._SetLoop(value); }
		}
		protected virtual void _SetLoop(PIDLoop value)
		{
			this.loop = value;
			this.IvProp(nameof(this.Loop));
		}
		/// <summary>
		/// Returns the shared static list, so every instance offers the same PIDLoop objects.
		/// </summary>
		public IList<PIDLoop> LoopList { get { return PID._G_Loops; } }
		//当期模式
		private PIDMode mode;
		public PIDMode Mode
		{
			get { return this.mode; }
			set { this._SetMode(value); }
		}
		protected virtual void _SetMode(PIDMode value)
		{
			this.mode = value;
			this.IvProp(nameof(this.Mode));
		}
		public IList<PIDMode> ModeList { get { return PID._G_Modes; } }
		//参数的地址
		private ILadVal address;
		public ILadVal Address { get { return this.address; } }
		//过程变量
		private ILadVal input;
		public ILadVal Input { get { return this.input; } }
		//控制变量
		private ILadVal output;
		public ILadVal Output { get { return this.output; } }
		//设置的值
		private ILadVal target;
		public ILadVal Target { get { return this.target; } }
		//值列表
		private List<PIDItem> items;
		public IList<PIDItem> Items { get { return this.items; } }
		/// <summary>
		/// Leaves the type alone while the output has no error. Otherwise it swaps between the word
		/// and bool types, so text that one type rejects is tried again under the other.
		/// </summary>
		protected void _UpdateOutput()
		{
			if (this.output.Error == null)
				return;
			if (this.output.Type == PID.ValType_Output_DWord)
				this.output.Type = PID.ValType_Output_Bool;
			else
				this.output.Type = PID.ValType_Output_DWord;
		}
		/// <summary>
		/// Runs _UpdateOutput first so the output type is settled before errors are read. Returns
		/// the first error in the order address, input, output, target, or null if there is none.
		/// </summary>
		public ILadExError GetError()
		{
			this._UpdateOutput();
			if (this.address.Error != null)
				return new LadExError(this.address.Error.ToString());
			if (this.input.Error != null)
				return new LadExError(this.input.Error.ToString());
			if (this.output.Error != null)
				return new LadExError(this.output.Error.ToString());
			if (this.target.Error != null)
				return new LadExError(this.target.Error.ToString());
			return null;
		}
		/// <summary>
		/// 复制本指令
		/// </summary>
		/// <param name="_parent">复制的指令的所属部件</param>
		/// <returns>复制后的指令</returns>
		public ILadEx Clone(ILadUnit _parent)
		{
			var _new = new PID(_parent);
			_new.Load(this);
			return _new;
		}
		/// <summary>
		/// 按照另一个指令加载自己
		/// </summary>
		/// <param name="_that">用于被加载的指令</param>
		public void Load(ILadEx _that)
		{
			// A source that is not a PID is ignored without any change.
			if (!(_that is PIDs.PID))
				return;
			var _pid = (PIDs.PID)_that;
			this.Loop = _pid.Loop;
			this.Mode = _pid.Mode;
			this.Address.Text = _pid.Address.Text;
			this.Input.Text = _pid.Input.Text;
			this.Output.Text = _pid.Output.Text;
			// The target type is copied before its text, so the text is read under the source's
			// type.
			this.Target.Type = _pid.Target.Type;
			this.Target.Text = _pid.Target.Text;
		}
		//保存为XML节点
		public void Save(XElement xe)
		{
		}
		//加载XML节点
		public void Load(XElement xe)
		{
		}
		//保存为文件
		public void Save(BinaryWriter bw)
		{
		}
		//加载文件
		public void Load(BinaryReader br)
		{
		}
		//具名保存
		public int SaveFile()
		{
			return -1;
		}
		//具名加载
		public void LoadFile(int lpheader)
		{
		}
		//保存到通信工程文件中
		public void Save(ICommProjectData data)
		{
		}
		//从通信工程文件中加载
		public void Load(ICommProjectData data)
		{
		}
		//保存到CSV文件
		public void Save(CsvWriter cw)
		{
		}
		//从CSV文件加载
		public void Load(CsvReader cr)
		{
		}
		/// <summary>
		/// Writes operands in a fixed order: 0 loop as K{id}, 1 mode as K{int}, 2 address, 3 input,
		/// 4 output, 5 target. Operands beyond unit.Count are skipped. A null Loop writes K0, and a
		/// null Mode writes the Handle value.
		/// </summary>
		public void Save(ILadUnit unit)
		{
			if (unit == null)
				return;
			if (unit.Count > 0)
				unit[0].Text = string.Format("K{0}", this.Loop?.ID ?? 0);
			if (unit.Count > 1)
				unit[1].Text = string.Format("K{0}", (int)(this.Mode?.E ?? Enum_PIDMode.Handle));
			if (unit.Count > 2)
				unit[2].Text = this.Address.Text;
			if (unit.Count > 3)
				unit[3].Text = this.Input.Text;
			if (unit.Count > 4)
				unit[4].Text = this.Output.Text;
			if (unit.Count > 5)
				unit[5].Text = this.Target.Text;
			unit.AnothorRepair();
		}
		/// <summary>
		/// Resets the output to the bool type first, so the output text is tried as bool. If that
		/// gives an error, the last step switches it to word.
		/// </summary>
		public void Load(ILadUnit unit)
		{
			if (unit == null)
				return;
			this.Output.Type = ValType_Output_Bool;
			// A loop ID with no match falls back to the first loop. For example, K12 gives loop 0.
			if (unit.Count > 0)
				this.Loop = _G_Loops.FirstOrDefault(_loop => _loop.ID == unit[0].GetInt()) ?? _G_Loops.FirstOrDefault();
			if (unit.Count > 1)
				this.Mode = _G_Modes.FirstOrDefault(_mode => (int)_mode.E == unit[1].GetInt()) ?? _G_Modes.FirstOrDefault();
			// An operand that has an error is skipped, so the current text is kept.
			if (unit.Count > 2 && unit[2].Error == null)
				this.Address.Text = unit[2].Text;
			if (unit.Count > 3 && unit[3].Error == null)
				this.Input.Text = unit[3].Text;
			if (unit.Count > 4 && unit[4].Error == null)
				this.Output.Text = unit[4].Text;
			if (unit.Count > 5 && unit[5].Error == null)
				this.Target.Text = unit[5].Text;
			if (this.Output.Error != null)
				this.Output.Type = ValType_Output_DWord;
		}
		//创建参数视图
		public ILadExView CreateView()
		{
			return new PIDView();
		}
		public bool CanEdit(ILadExView view)
		{
			if (view is PIDView)
				return true;
			return false;
		}
		//遍历所有值
		public void ForEachLadVal(Action<ILadVal> action)
		{
			// Each of the four values is passed to the action in turn. A null action does nothing.
			if (action != null)
				action(this.address);
			if (action != null)
				action(this.input);
			if (action != null)
				action(this.output);
			if (action != null)
				action(this.target);
		}
		//通知设备变化
		public void NoticeDeviceChanged()
		{
		}
		//获取树视图
		public ILadExTree GetTree()
		{
			return new LadExTree("PID", null);
		}
		//加载树视图
		public void Load(ILadExTree tree)
		{
		}
		#region PropertyChanged事件
		/// <summary>
		/// 当属性变化时
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// 触发PropertyChanged事件
		/// </summary>
		/// <param name="name">产生改变的属性的名字</param>
		protected void IvProp(string name)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
		#endregion
		private void OnOutputPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only Text changes matter here. Other property changes are ignored.
			if (e.PropertyName.Equals("Text") != true)
				return;
			this._UpdateOutput();
		}
		private void OnAddressPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("Text") != true)
				return;
			// Raising Address on each item makes bound views re-read the address computed from the
			// new block start.
			foreach (var item in this.items)
				item.IvProp(nameof(item.Address));
		}
	}
}
