/*
 * Provides a WPF dialog for declaring a variable. It walks a tree of DeclearVariableContext2
 * objects one open item at a time, using a private stack seeded from ContextRoot. Each time
 * Context changes, the form is refilled: Pou is taken from the context, the list of variable kinds
 * is built from the Pou kind and the context's CanGlobal/CanTemp flags, and the target list
 * follows the chosen kind. Property-changed callbacks chain these updates: Context, then Pou, then
 * ClassList, then ClassItem, then TargetList, then TargetItem. Yes and No only raise events, and
 * the host reads the bound values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Globals;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Dialogs.CodeSys {
	/// <summary>
	/// DeclearVariableDialog.xaml 的交互逻辑
	/// </summary>
	public partial class DeclearVariableDialog : System.Windows.Controls.UserControl, IDialog {
		// =============================================================
		// 依赖属性声明部分

		/// <summary>
		/// 步骤执行上下文根记录
		/// </summary>
		public static readonly DependencyProperty ContextRootProperty = System.Windows.DependencyProperty.Register(
			"ContextRoot", typeof(DeclearVariableContext2), typeof(DeclearVariableDialog),
			new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_ContextRoot))
		);
		/// <summary>
		/// 步骤执行上下文根记录
		/// </summary>
		public DeclearVariableContext2 ContextRoot {
			get {
				return (DeclearVariableContext2)GetValue(ContextRootProperty);
			}
			set {
				SetValue(ContextRootProperty, value);
			}
		}
		/// <summary>
		/// Each static callback in this class forwards to a protected virtual instance method, so a
		/// subclass can react to a change by overriding that method.
		/// </summary>
		private static void OnPropertyChanged_ContextRoot(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnContextRootChanged(e);
			}
		}
		/// <summary>
		/// 执行上下文自动转移
		/// </summary>
		protected virtual void OnContextRootChanged(System.Windows.DependencyPropertyChangedEventArgs e) {
			// The reset must come before the walk so the stack holds only the new root. If the new
			// root is null, ResetContextStack returns early and the stack keeps its previous
			// entries.
			this.ResetContextStack();
			// Null as the last argument means nothing has been answered yet, so the walk starts at
			// the root's first open child.
			this.Context = this.GetNextContext(null);
		}

		/// <summary>
		/// 编辑执行上下文
		/// </summary>
		public DeclearVariableContext2 Context {
			get {
				return (DeclearVariableContext2)GetValue(ContextProperty);
			}
			set {
				SetValue(ContextProperty, value);
			}
		}
		public static readonly DependencyProperty ContextProperty = DependencyProperty.Register(
			"Context", typeof(DeclearVariableContext2), typeof(DeclearVariableDialog),
			new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Context))
		);
		private static void OnPropertyChanged_Context(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnContextChanged(e);
			}
		}
		/// <summary>
		/// 执行上下文自动转移
		/// </summary>
		protected virtual void OnContextChanged(System.Windows.DependencyPropertyChangedEventArgs e) {
			// The list rebuild runs before Pou is replaced, so it first uses the previous Pou.
			// Assigning Pou below rebuilds both lists again, but only when the Pou reference
			// actually differs, because WPF raises the callback only on a real value change.
			this.UpdateClassList();
			this.UpdateTargetList();
			this.Pou = this.Context?.LocalPou;
			// A null name from the context, or a null Context, becomes an empty string, so bound
			// text boxes never receive null.
			this.VariableName = this.Context?.GetVariableName() ?? string.Empty;
			this.VariableType = this.Context?.DataType ?? string.Empty;
			// These four fields are cleared for every new context. Comment and IsPersistant are
			// not touched here, so their values carry over from the previous item.
			this.InitialValue = string.Empty;
			this.Address = string.Empty;
			this.IsConstant = false;
			this.IsRetain = false;
		}


		/// <summary>
		/// 当前上下文指向的Pou
		/// </summary>
		public IPou Pou {
			get {
				return (IPou)GetValue(PouProperty);
			}
			set {
				SetValue(PouProperty, value);
			}
		}
		public static readonly DependencyProperty PouProperty = DependencyProperty.Register(
			"Pou", typeof(IPou), typeof(DeclearVariableDialog),
			new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Pou))
		);
		private static void OnPropertyChanged_Pou(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnPouChanged(e);
			}
		}
		/// <summary>
		/// Pou自动转移
		/// </summary>
		protected virtual void OnPouChanged(DependencyPropertyChangedEventArgs e) {
			// Setting ClassList usually changes ClassItem, which already refreshes the target
			// list. This explicit call covers the case where UpdateClassList returns early and
			// ClassItem stays the same.
			this.UpdateClassList();
			this.UpdateTargetList();
		}

		/// <summary>
		/// 变量种类
		/// </summary>
		public IList<VariableClassItem> ClassList {
			get {
				return (IList<VariableClassItem>)GetValue(ClassListProperty);
			}
			set {
				SetValue(ClassListProperty, value);
			}
		}
		/// <summary>
		/// The default empty list in the metadata is a single instance shared by every dialog, so
		/// UpdateClassList always assigns a new list rather than adding to the existing one.
		/// </summary>
		public static readonly DependencyProperty ClassListProperty = DependencyProperty.Register(
			"ClassList", typeof(IList<VariableClassItem>), typeof(DeclearVariableDialog),
			new PropertyMetadata(new List<VariableClassItem>(), new PropertyChangedCallback(OnPropertyChanged_ClassList))
		);
		private static void OnPropertyChanged_ClassList(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnClassListChanged(e);
			}
		}
		/// <summary>
		/// 变量种类表自动转移
		/// </summary>
		protected virtual void OnClassListChanged(DependencyPropertyChangedEventArgs e) {
			// A null list is left alone, and the selection keeps its old value.
			if (this.ClassList == null) return;
			// VariableClassItem does not override equality, so Contains compares references.
			// Because UpdateClassList creates fresh items, every rebuild moves the selection to
			// the first entry. For example, an FB Pou gives [VAR, VAR_IN, ...], so ClassItem
			// becomes VAR. An empty list makes ClassItem null.
			if (this.ClassItem == null || !this.ClassList.Contains(this.ClassItem)) {
				this.ClassItem = this.ClassList.FirstOrDefault();
			}
		}

		/// <summary>
		/// 变量种类
		/// </summary>
		public VariableClassItem ClassItem {
			get {
				return (VariableClassItem)GetValue(ClassItemProperty);
			}
			set {
				SetValue(ClassItemProperty, value);
			}
		}
		public static readonly DependencyProperty ClassItemProperty = DependencyProperty.Register(
			"ClassItem", typeof(VariableClassItem), typeof(DeclearVariableDialog),
			new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_ClassItem))
		);
		private static void OnPropertyChanged_ClassItem(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnClassItemChanged(e);
			}
		}
		/// <summary>
		/// 变量种类自动转移
		/// </summary>
		protected virtual void OnClassItemChanged(DependencyPropertyChangedEventArgs e) {
			// A change of kind matters here because choosing Global swaps the targets from the
			// current Pou to the global containers.
			this.UpdateTargetList();
		}

		/// <summary>
		/// 变量名
		/// </summary>
		public string VariableName {
			get {
				return (string)GetValue(VariableNameProperty);
			}
			set {
				SetValue(VariableNameProperty, value);
			}
		}
		public static readonly DependencyProperty VariableNameProperty = DependencyProperty.Register(
			"VariableName", typeof(string), typeof(DeclearVariableDialog),
			new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnPropertyChanged_VariableName))
		);
		private static void OnPropertyChanged_VariableName(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnVariableNameChanged(e);
			}
		}
		/// <summary>
		/// 变量名自动转移
		/// </summary>
		protected virtual void OnVariableNameChanged(DependencyPropertyChangedEventArgs e) {

		}

		/// <summary>
		/// 变量类型
		/// </summary>
		public string VariableType {
			get {
				return (string)GetValue(VariableTypeProperty);
			}
			set {
				SetValue(VariableTypeProperty, value);
			}
		}
		public static readonly DependencyProperty VariableTypeProperty = DependencyProperty.Register(
			"VariableType", typeof(string), typeof(DeclearVariableDialog),
			new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnPropertyChanged_VariableType))
		);
		private static void OnPropertyChanged_VariableType(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnVariableTypeChanged(e);
			}
		}
		/// <summary>
		/// 变量类型自动转移
		/// </summary>
		protected virtual void OnVariableTypeChanged(DependencyPropertyChangedEventArgs e) {

		}

		/// <summary>
		/// 全局变量列表
		/// </summary>
		public IList<ICsGlobal> GlobalList {
			get {
				return (IList<ICsGlobal>)GetValue(GlobalListProperty);
			}
			set {
				SetValue(GlobalListProperty, value);
			}
		}
		/// <summary>
		/// As with ClassList, the default list is shared across instances, so the host is expected
		/// to assign its own list.
		/// </summary>
		public static readonly DependencyProperty GlobalListProperty = DependencyProperty.Register(
			"GlobalList", typeof(IList<ICsGlobal>), typeof(DeclearVariableDialog),
			new PropertyMetadata(new List<ICsGlobal>(), new PropertyChangedCallback(OnPropertyChanged_GlobalList))
		);
		private static void OnPropertyChanged_GlobalList(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnGlobalListChanged(e);
			}
		}
		/// <summary>
		/// GlobalList自动转移
		/// </summary>
		protected virtual void OnGlobalListChanged(DependencyPropertyChangedEventArgs e) {
			// New globals only affect the targets when the Global kind is selected, but the
			// rebuild runs either way.
			this.UpdateTargetList();
		}

		/// <summary>
		/// 范围列表
		/// </summary>
		public IList<IPou> TargetList {
			get {
				return (IList<IPou>)GetValue(TargetListProperty);
			}
			set {
				SetValue(TargetListProperty, value);
			}
		}
		public static readonly DependencyProperty TargetListProperty = DependencyProperty.Register(
			"TargetList", typeof(IList<IPou>), typeof(DeclearVariableDialog),
			new PropertyMetadata(new List<IPou>(), new PropertyChangedCallback(OnPropertyChanged_TargetList))
		);
		private static void OnPropertyChanged_TargetList(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnTargetListChanged(e);
			}
		}
		/// <summary>
		/// 范围列表自动转移
		/// </summary>
		protected virtual void OnTargetListChanged(DependencyPropertyChangedEventArgs e) {
			// Unlike class items, targets are existing IPou references taken from Pou or
			// GlobalList, so a selection can survive a rebuild. For example, switching from VAR to
			// VAR_IN with the same Pou gives a new list [Pou] that still contains TargetItem, so
			// the selection is kept.
			if (this.TargetList == null) return;
			if (this.TargetItem == null || !this.TargetList.Contains(this.TargetItem)) {
				this.TargetItem = this.TargetList.FirstOrDefault();
			}
		}

		/// <summary>
		/// 范围
		/// </summary>
		public IPou TargetItem {
			get {
				return (IPou)GetValue(TargetItemProperty);
			}
			set {
				SetValue(TargetItemProperty, value);
			}
		}
		public static readonly DependencyProperty TargetItemProperty = DependencyProperty.Register(
			"TargetItem", typeof(IPou), typeof(DeclearVariableDialog),
			new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_TargetItem))
		);
		private static void OnPropertyChanged_TargetItem(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnTargetItemChanged(e);
			}
		}
		/// <summary>
		/// 范围自动转移
		/// </summary>
		protected virtual void OnTargetItemChanged(DependencyPropertyChangedEventArgs e) {

		}

		/// <summary>
		/// 基本类型表
		/// </summary>
		public IList<ICsDataType> BaseTypeList {
			get {
				return (IList<ICsDataType>)GetValue(BaseTypeListProperty);
			}
			set {
				SetValue(BaseTypeListProperty, value);
			}
		}
		public static readonly DependencyProperty BaseTypeListProperty = DependencyProperty.Register(
			"BaseTypeList", typeof(IList<ICsDataType>), typeof(DeclearVariableDialog),
			new PropertyMetadata(new List<ICsDataType>(), new PropertyChangedCallback(OnPropertyChanged_BaseTypeList))
		);
		private static void OnPropertyChanged_BaseTypeList(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnBaseTypeListChanged(e);
			}
		}
		/// <summary>
		/// 基本类型表发生了转移
		/// </summary>
		protected virtual void OnBaseTypeListChanged(DependencyPropertyChangedEventArgs e) {

		}

		/// <summary>
		/// 初值
		/// </summary>
		public string InitialValue {
			get {
				return (string)GetValue(InitialValueProperty);
			}
			set {
				SetValue(InitialValueProperty, value);
			}
		}
		public static readonly DependencyProperty InitialValueProperty = System.Windows.DependencyProperty.Register(
			"InitialValue", typeof(string), typeof(DeclearVariableDialog),
			new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnPropertyChanged_InitialValue))
		);
		private static void OnPropertyChanged_InitialValue(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnInitialValueChanged(e);
			}
		}
		/// <summary>
		/// 初值自动转移
		/// </summary>
		protected virtual void OnInitialValueChanged(System.Windows.DependencyPropertyChangedEventArgs e) {

		}

		/// <summary>
		/// 地址
		/// </summary>
		public string Address {
			get {
				return (string)GetValue(AddressProperty);
			}
			set {
				SetValue(AddressProperty, value);
			}
		}
		public static readonly DependencyProperty AddressProperty = DependencyProperty.Register(
			"Address", typeof(string), typeof(DeclearVariableDialog),
			new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnPropertyChanged_Address))
		);
		private static void OnPropertyChanged_Address(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnAddressChanged(e);
			}
		}
		/// <summary>
		/// 地址自动转移
		/// </summary>
		protected virtual void OnAddressChanged(DependencyPropertyChangedEventArgs e) {

		}

		/// <summary>
		/// 注释
		/// </summary>
		public string Comment {
			get {
				return (string)GetValue(CommentProperty);
			}
			set {
				SetValue(CommentProperty, value);
			}
		}
		public static readonly DependencyProperty CommentProperty = DependencyProperty.Register(
			"Comment", typeof(string), typeof(DeclearVariableDialog),
			new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnPropertyChanged_Comment))
		);
		private static void OnPropertyChanged_Comment(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnCommentChanged(e);
			}
		}
		/// <summary>
		/// 注释自动转移
		/// </summary>
		protected virtual void OnCommentChanged(DependencyPropertyChangedEventArgs e) {

		}



		/// <summary>
		/// 常数
		/// </summary>
		public bool IsConstant {
			get {
				return (bool)GetValue(IsConstantProperty);
			}
			set {
				SetValue(IsConstantProperty, value);
			}
		}
		public static readonly DependencyProperty IsConstantProperty = DependencyProperty.Register(
			"IsConstant", typeof(bool), typeof(DeclearVariableDialog),
			new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsConstant))
		);
		private static void OnPropertyChanged_IsConstant(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnIsConstantChanged(e);
			}
		}
		/// <summary>
		/// 常数自动转移
		/// </summary>
		protected virtual void OnIsConstantChanged(DependencyPropertyChangedEventArgs e) {

		}

		/// <summary>
		/// 保持
		/// </summary>
		public bool IsRetain {
			get {
				return (bool)GetValue(IsRetainProperty);
			}
			set {
				SetValue(IsRetainProperty, value);
			}
		}
		public static readonly DependencyProperty IsRetainProperty = DependencyProperty.Register(
			"IsRetain", typeof(bool), typeof(DeclearVariableDialog),
			new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsRetain))
		);
		private static void OnPropertyChanged_IsRetain(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnIsRetainChanged(e);
			}
		}
		/// <summary>
		/// 保持自动转移
		/// </summary>
		protected virtual void OnIsRetainChanged(DependencyPropertyChangedEventArgs e) {

		}

		/// <summary>
		/// 可持续
		/// </summary>
		public bool IsPersistant {
			get {
				return (bool)GetValue(IsPersistantProperty);
			}
			set {
				SetValue(IsPersistantProperty, value);
			}
		}
		public static readonly DependencyProperty IsPersistantProperty = DependencyProperty.Register(
			"IsPersistant", typeof(bool), typeof(DeclearVariableDialog),
			new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsPersistant))
		);
		private static void OnPropertyChanged_IsPersistant(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is DeclearVariableDialog) {
				((DeclearVariableDialog)d).OnIsPersistantChanged(e);
			}
		}
		/// <summary>
		/// 可持续自动转移
		/// </summary>
		protected virtual void OnIsPersistantChanged(DependencyPropertyChangedEventArgs e) {

		}


		/// <summary>
		/// 标题
		/// </summary>
		public object Title {
			get {
				// The title is looked up in App.LS on every read and is not a dependency property,
				// so it raises no change notification.
				return App.LS["Dialog.CodeSys.DeclearVariable"];
			}
		}

		// 依赖属性声明部分结束
		// =============================================================

		/// <summary>
		/// 构造
		/// </summary>
		public DeclearVariableDialog() {
			InitializeComponent();
		}

		/// <summary>
		/// 执行上下文栈的列表
		/// </summary>
		private List<DeclearVariableContext2> ctxstack = new List<DeclearVariableContext2>();
		/// <summary>
		/// 重置执行上下文发送
		/// </summary>
		protected void ResetContextStack() {
			// With no root, the method returns without clearing, so any earlier stack contents
			// remain.
			if (this.ContextRoot == null)
				return;
			this.ctxstack.Clear();
			// The root is the only entry. GetNextContext always treats the last element as the
			// parent currently being walked.
			this.ctxstack.Add(this.ContextRoot);
		}
		/// <summary>
		/// 获取下一个执行上下文
		/// </summary>
		public DeclearVariableContext2 GetNextContext(DeclearVariableContext2 last) {
			// An empty stack gives a null top, which skips both branches and returns null.
			DeclearVariableContext2 top = ctxstack.LastOrDefault();

			// A top that can be answered directly and is still open is popped and handed out
			// itself. For example, a root that is a single plain item is returned once, and the
			// next call finds an empty stack and returns null.
			if (top != null && top.CanSolveDirectly() && !top.IsAlreadySolved()) {
				ctxstack.Remove(top);
				return top;
			}

			while (top != null) {
				// The code uses SolveNext as a cursor. Passing the child returned last asks for
				// the one after it, and null starts from the beginning.
				DeclearVariableContext2 var = top.SolveNext(last);
				while (var != null && var.IsAlreadySolved()) {
					// Children already solved get their DataType filled from GetSolvedDataType
					// before being skipped, so the parent sees complete types.
					var.DataType = var.GetSolvedDataType();
					var = top.SolveNext(var);
				}
				if (var != null) {
					// A child that cannot be answered directly is pushed onto the stack and
					// entered. The loop then descends until it reaches something the user can
					// answer or runs out of children. The children found while descending are
					// skipped when solved, and their DataType is filled in first.
					while (var != null && !var.CanSolveDirectly()) {
						// A separate variable is needed because var is reassigned by SolveNext,
						// while work must stay the parent being asked for its next child.
						var work = var;
						// Pushing work makes it the new top, so later calls resume inside it.
						this.ctxstack.Add(work);
						var = work.SolveNext(null);
						while (var != null && var.IsAlreadySolved()) {
							var.DataType = var.GetSolvedDataType();
							var = work.SolveNext(var);
						}
					}
					// This may still be null if a pushed context had no open children. In that
					// case the walk continues from the deepest pushed level, which is then popped.
					if (var == null) {
						last = null;
						top = ctxstack.LastOrDefault();
						continue;
					}
					// The returned child is not pushed. Its parent stays on top, so a later call
					// that passes this child as last moves on to the parent's next child.
					return var;
				} else {
					// The parent has no open children left. It is popped, and the grandparent
					// resumes after it. For example, with stack [root, A] and A exhausted, A is
					// removed and the next pass calls root.SolveNext(A).
					this.ctxstack.Remove(top);
					last = top;
					top = ctxstack.LastOrDefault();
				}
			}
			// Null means every context reachable from the root is solved. Assigning it to Context
			// empties the text fields and sets Pou to null.
			return null;
		}


		/// <summary>
		/// 更新范围列表
		/// </summary>
		public void UpdateTargetList() {
			// For the Global kind, the targets are all global containers. Cast throws if
			// GlobalList is null or holds an element that is not an IPou.
			if (this.ClassItem?.E == Enum_CsVar.Global) {
				this.TargetList = this.GlobalList.Cast<IPou>().ToList();
				return;
			}

			// Any other kind can only target the Pou being edited, as a one-element list.
			if (this.Pou != null) {
				this.TargetList = new List<IPou>() { this.Pou };
				return;
			}

			// With no Pou and no Global kind, the list is empty, which makes OnTargetListChanged
			// set TargetItem to null.
			this.TargetList = new List<IPou>();
			return;
		}

		/// <summary>
		/// 更新变量种类列表
		/// </summary>
		public void UpdateClassList() {
			// The kinds depend on both the context flags and the Pou kind. Without either, the
			// previous ClassList is kept unchanged.
			if (this.Context == null) return;
			if (this.Pou == null) return;

			var list = new List<VariableClassItem>();
			// A function offers VAR, plus VAR_GLOBAL when CanGlobal is set.
			if (this.Pou?.E == Enum_Pou.FUNC) {
				list.Add(new VariableClassItem(Enum_CsVar.Local));
				if (this.Context.CanGlobal) list.Add(new VariableClassItem(Enum_CsVar.Global));
			} else if (this.Pou?.E == Enum_Pou.FB) {
				list.Add(new VariableClassItem(Enum_CsVar.Local));
				list.Add(new VariableClassItem(Enum_CsVar.In));
				if (this.Context.CanGlobal) list.Add(new VariableClassItem(Enum_CsVar.Global));
			} else {
				list.Add(new VariableClassItem(Enum_CsVar.Local));
				list.Add(new VariableClassItem(Enum_CsVar.In));
				list.Add(new VariableClassItem(Enum_CsVar.Out));
				list.Add(new VariableClassItem(Enum_CsVar.InOut));
				if (this.Context.CanTemp) list.Add(new VariableClassItem(Enum_CsVar.Temp));
				list.Add(new VariableClassItem(Enum_CsVar.Retain));
				if (this.Context.CanGlobal) list.Add(new VariableClassItem(Enum_CsVar.Global));
			}

			// A new list reference always differs from the old one, so this assignment always
			// triggers OnClassListChanged and resets the selection.
			this.ClassList = list;
		}


		/// <summary>
		/// Yes按键点击事件
		/// </summary>
		public event RoutedEventHandler Yes;
		/// <summary>
		/// No按键点击事件
		/// </summary>
		public event RoutedEventHandler No;
		/// <summary>
		/// Yes按键点击
		/// </summary>
		private void BN_Yes_Click(object sender, RoutedEventArgs e) {
			// The dialog is passed as the sender, so a handler can read the entered values from
			// it. No values are checked before the event is raised.
			this.Yes?.Invoke(this, e);
		}
		/// <summary>
		/// No按键点击
		/// </summary>
		private void BN_No_Click(object sender, RoutedEventArgs e) {
			// No only raises the event. Field values are left for the host to ignore.
			this.No?.Invoke(this, e);
		}

		/// <summary>
		/// 调用输入助手
		/// </summary>
		private void MI_InputHelper_Click(object sender, RoutedEventArgs e) {
			// The helper gets two callbacks, and whichever one it invokes writes VariableType. A
			// Pou choice stores the Pou's Name, and a data type choice stores its ToString text.
			App.MC.CodeSysSelectType(pou => this.VariableType = pou.Name, dt => this.VariableType = dt.ToString());
		}
		/// <summary>
		/// 调用数组向导
		/// </summary>
		private void MI_ArrayWizard_Click(object sender, RoutedEventArgs e) {

		}

		/// <summary>
		/// 更多类型按键点击
		/// </summary>
		private void BN_MoreType_Click(object sender, RoutedEventArgs e) {
			// The button only opens the CM_MoreType context menu. The menu items then run the
			// input helper or the array wizard handlers.
			this.CM_MoreType.IsOpen = true;
		}

		/// <summary>
		/// Yes按钮的显示状态发生变化
		/// </summary>
		private void BN_Yes_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
			// The handler is written for a Button sender and ignores any other sender.
			if (!(sender is Button)) return;
			Button btn = (Button)sender;
			// When the button becomes visible, it takes keyboard focus so key presses go to the
			// dialog straight away.
			if (!(Boolean)e.OldValue && (Boolean)e.NewValue) {
				Keyboard.Focus(btn);
			} else if ((Boolean)e.OldValue && !(Boolean)e.NewValue) {
				App.PV.ActivedItem?.KeyboardFocusToProgramEditor();
			}
		}

	}

	/// <summary>
	/// 变量种类表的生成元素
	/// </summary>
	public class VariableClassItem {
		/// <summary>
		/// The kind is fixed at construction. There is no Equals override, so two items for the
		/// same kind are still different objects to Contains.
		/// </summary>
		private Enum_CsVar e;

		public VariableClassItem(Enum_CsVar _e) {
			this.e = _e;
		}

		/// <summary>
		/// Maps each kind to its declaration keyword. For example, In gives "VAR_IN" and Local
		/// gives "VAR".
		/// </summary>
		public override string ToString() {
			switch (e) {
			case Enum_CsVar.Local: return "VAR";
			case Enum_CsVar.In: return "VAR_IN";
			case Enum_CsVar.Out: return "VAR_OUT";
			case Enum_CsVar.InOut: return "VAR_IN_OUT";
			case Enum_CsVar.Global: return "VAR_GLOBAL";
			case Enum_CsVar.Temp: return "VAR_TEMP";
			case Enum_CsVar.Constant: return "VAR_CONSTANT";
			case Enum_CsVar.Retain: return "VAR_RETAIN";
			}
			// A kind not listed above falls back to object.ToString, which returns the type's full
			// name.
			return base.ToString();
		}

		/// <summary>
		/// UpdateTargetList reads E to tell whether the Global kind is selected.
		/// </summary>
		public Enum_CsVar E {
			get { return e; }
		}
	}
}
