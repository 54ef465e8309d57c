/*
 * A WPF dialog control that collects settings for adding several value elements at once and builds
 * a comment for each element from a template. Choosing a base or supplying a new data type source
 * refilters the data type list. Setting either list reselects its current item when that item is
 * no longer offered. The comment template in TX_Comment uses $N placeholders, and while the
 * control is visible a timer keeps one label and text box row per distinct placeholder. GetComment
 * evaluates each row's arithmetic expression for a given id and puts the results in place of the
 * placeholders.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Media;
using System.Windows.Threading;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.Values;

namespace Draverio.Dialogs.Projects.Values {
	/// <summary>
	/// ValElemMultiAddDialog.xaml の相互作用ロジック
	/// </summary>
	public partial class ValElemMultiAddDialog : UserControl, IDialog {
		public ValElemMultiAddDialog() {
			InitializeComponent();
		}
		/// <summary>
		/// The text is looked up in the App.LS localized string table under the dialog's key.
		/// </summary>
		public object Title => App.LS["Dialog.ValElem.MultiAdd"];

		#region DependencyProcess
		#region Base
		public IValBaseType Base {
			get => (IValBaseType)GetValue(BaseProperty);
			set => SetValue(BaseProperty, value);
		}
		private static void OnPropertyChanged_Base(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ValElemMultiAddDialog dlg) dlg.OnBaseChanged(e);
		}
		/// <summary>
		/// Changing the base can switch between NULL-only and non-NULL data types, so the list is
		/// rebuilt, and the rebuilt list may in turn reselect DataType.
		/// </summary>
		protected virtual void OnBaseChanged(DependencyPropertyChangedEventArgs e) {
			UpdateDataTypeList();
		}
		public static readonly DependencyProperty BaseProperty = DependencyProperty.Register(nameof(Base),
			typeof(IValBaseType), typeof(ValElemMultiAddDialog), new PropertyMetadata(null, OnPropertyChanged_Base));
		#endregion // Base
		#region BaseList
		public IEnumerable<IValBaseType> BaseList {
			get => (IEnumerable<IValBaseType>)GetValue(BaseListProperty);
			set => SetValue(BaseListProperty, value);
		}
		private static void OnPropertyChanged_BaseList(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ValElemMultiAddDialog dlg) dlg.OnBaseListChanged(e);
		}
		/// <summary>
		/// Keeps Base a member of the new list: if Base is null or missing, the first entry is
		/// chosen, or null when the list is empty. A null list leaves Base as it is. Assigning Base
		/// here also rebuilds the data type list.
		/// </summary>
		protected virtual void OnBaseListChanged(DependencyPropertyChangedEventArgs e) {
			if (BaseList != null)
				if (Base == null || !BaseList.Contains(Base))
					Base = BaseList.FirstOrDefault();
		}
		public static readonly DependencyProperty BaseListProperty = DependencyProperty.Register(nameof(BaseList),
			typeof(IEnumerable<IValBaseType>), typeof(ValElemMultiAddDialog), new PropertyMetadata(null, OnPropertyChanged_BaseList));
		#endregion BaseList
		#region DataType
		public IValDataType DataType {
			get => (IValDataType)GetValue(DataTypeProperty);
			set => SetValue(DataTypeProperty, value);
		}
		private static void OnPropertyChanged_DataType(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ValElemMultiAddDialog dlg) dlg.OnDataTypeChanged(e);
		}
		protected virtual void OnDataTypeChanged(DependencyPropertyChangedEventArgs e) {
		}
		public static readonly DependencyProperty DataTypeProperty = DependencyProperty.Register(nameof(DataType),
			typeof(IValDataType), typeof(ValElemMultiAddDialog), new PropertyMetadata(null, OnPropertyChanged_DataType));
		#endregion // DataType
		#region DataTypeSource
		public IEnumerable<IValDataType> DataTypeSource {
			get => (IEnumerable<IValDataType>)GetValue(DataTypeSourceProperty);
			set => SetValue(DataTypeSourceProperty, value);
		}
		private static void OnPropertyChanged_DataTypeSource(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ValElemMultiAddDialog dlg) dlg.OnDataTypeSourceChanged(e);
		}
		/// <summary>
		/// A new source is filtered against the current base rather than offered as is.
		/// </summary>
		protected virtual void OnDataTypeSourceChanged(DependencyPropertyChangedEventArgs e) {
			UpdateDataTypeList();
		}
		public static readonly DependencyProperty DataTypeSourceProperty = DependencyProperty.Register(nameof(DataTypeSource),
			typeof(IEnumerable<IValDataType>), typeof(ValElemMultiAddDialog), new PropertyMetadata(null, OnPropertyChanged_DataTypeSource));
		#endregion // DataTypeSource
		#region DataTypeList
		public IEnumerable<IValDataType> DataTypeList {
			get => (IEnumerable<IValDataType>)GetValue(DataTypeListProperty);
			set => SetValue(DataTypeListProperty, value);
		}
		private static void OnPropertyChanged_DataTypeList(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ValElemMultiAddDialog dlg) dlg.OnDataTypeListChanged(e);
		}
		/// <summary>
		/// Same rule as for BaseList: a DataType that is null or not in the new list is replaced by
		/// the first entry, and an empty list sets it to null.
		/// </summary>
		protected virtual void OnDataTypeListChanged(DependencyPropertyChangedEventArgs e) {
			if (DataTypeList != null)
				if (DataType == null || !DataTypeList.Contains(DataType))
					DataType = DataTypeList.FirstOrDefault();
		}
		public static readonly DependencyProperty DataTypeListProperty = DependencyProperty.Register(nameof(DataTypeList),
			typeof(IEnumerable<IValDataType>), typeof(ValElemMultiAddDialog), new PropertyMetadata(null, OnPropertyChanged_DataTypeList));
		#endregion // DataTypeList
		#region Offset
		public int Offset {
			get => (int)GetValue(OffsetProperty);
			set => SetValue(OffsetProperty, value);
		}
		private static void OnPropertyChanged_Offset(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ValElemMultiAddDialog dlg) dlg.OnOffsetChanged(e);
		}
		protected virtual void OnOffsetChanged(DependencyPropertyChangedEventArgs e) {
		}
		public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register(nameof(Offset),
			typeof(int), typeof(ValElemMultiAddDialog), new PropertyMetadata(0, OnPropertyChanged_Offset));
		#endregion // Offset
		#region AddNumber
		public int AddNumber {
			get => (int)GetValue(AddNumberProperty);
			set => SetValue(AddNumberProperty, value);
		}
		private static void OnPropertyChanged_AddNumber(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ValElemMultiAddDialog dlg) dlg.OnAddNumberChanged(e);
		}
		protected virtual void OnAddNumberChanged(DependencyPropertyChangedEventArgs e) {
		}
		public static readonly DependencyProperty AddNumberProperty = DependencyProperty.Register(nameof(AddNumber),
			typeof(int), typeof(ValElemMultiAddDialog), new PropertyMetadata(1, OnPropertyChanged_AddNumber));
		#endregion // AddNumber
		#region AddSpan
		public int AddSpan {
			get => (int)GetValue(AddSpanProperty);
			set => SetValue(AddSpanProperty, value);
		}
		private static void OnPropertyChanged_AddSpan(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ValElemMultiAddDialog dlg) dlg.OnAddSpanChanged(e);
		}
		protected virtual void OnAddSpanChanged(DependencyPropertyChangedEventArgs e) {
		}
		public static readonly DependencyProperty AddSpanProperty = DependencyProperty.Register(nameof(AddSpan),
			typeof(int), typeof(ValElemMultiAddDialog), new PropertyMetadata(1, OnPropertyChanged_AddSpan));
		#endregion // AddSpan
		#region Alias
		public string Alias {
			get => (string)GetValue(AliasProperty);
			set => SetValue(AliasProperty, value);
		}
		private static void OnPropertyChanged_Alias(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ValElemMultiAddDialog dlg) dlg.OnAliasChanged(e);
		}
		protected virtual void OnAliasChanged(DependencyPropertyChangedEventArgs e) {
		}
		public static readonly DependencyProperty AliasProperty = DependencyProperty.Register(nameof(Alias),
			typeof(string), typeof(ValElemMultiAddDialog), new PropertyMetadata(string.Empty, OnPropertyChanged_Alias));
		#endregion // Alias
		#region IsAliasAppendIndex
		public bool IsAliasAppendIndex {
			get => (bool)GetValue(IsAliasAppendIndexProperty);
			set => SetValue(IsAliasAppendIndexProperty, value);
		}
		private static void OnPropertyChanged_IsAliasAppendIndex(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is ValElemMultiAddDialog dlg) dlg.OnIsAliasAppendIndexChanged(e);
		}
		protected virtual void OnIsAliasAppendIndexChanged(DependencyPropertyChangedEventArgs e) {
		}
		public static readonly DependencyProperty IsAliasAppendIndexProperty = DependencyProperty.Register(nameof(IsAliasAppendIndex),
			typeof(bool), typeof(ValElemMultiAddDialog), new PropertyMetadata(false, OnPropertyChanged_IsAliasAppendIndex));
		#endregion // IsAliasAppendIndex
		#endregion // DependencyProcess

		#region Computed
		/// <summary>
		/// The raw template text; each '$' followed by digits marks a placeholder, as in 'Item $1
		/// of $2'.
		/// </summary>
		public string CommentExpression => TX_Comment.Text;
		/// <summary>
		/// Returns the distinct placeholder numbers in ascending order. Example: 'a$12 b$3 c$12 $x'
		/// collects 12, 3, 12 (the '$x' has no digits and is skipped), sorts them to 3, 12, 12 and
		/// drops the repeat to give 3, 12. A digit run too long for int fails TryParse and is
		/// skipped.
		/// </summary>
		protected List<int> GetSymbols() {
			string expr = CommentExpression;
			List<int> idss = new List<int>();
			List<int> ids = new List<int>();

			for (int i = 0; i < expr.Length; i++) {
				if (expr[i] != '$') continue;
				int j = i + 1;
				// Scans to the end of the digit run; j stops on the first non-digit.
				for (; j < expr.Length && char.IsDigit(expr[j]); j++) ;
				if (j == i + 1) continue;
				int id = 0;
				if (int.TryParse(expr.Substring(i + 1, j - i - 1), out id)) idss.Add(id);
			}
			idss.Sort();
			for (int i = 0; i < idss.Count(); i++) {
				// After sorting, equal numbers sit next to each other, so an entry equal to its
				// successor is skipped and only the last of each run is kept.
				if (i + 1 < idss.Count() && idss[i] == idss[i + 1]) continue;
				ids.Add(idss[i]);
			}
			return ids;
		}
		/// <summary>
		/// Evaluates an integer expression with + - * / and parentheses, where the token 'id' in
		/// any case stands for the id argument. Operands go on vals and operators on ops. A new
		/// operator first reduces earlier operators of equal or higher priority, which gives
		/// left-to-right order. Example with id 3 and 'id*2+1': at '+' the pending '*' is reduced
		/// to 6, and at the end 6+1 gives 7.
		/// </summary>
		protected int GetSymbolValue(string expr, int id) {
			List<int> vals = new List<int>();
			List<char> ops = new List<char>();
			List<int> brkts = new List<int>();
			int sidx = 0;
			// Turns the text between sidx and i into an operand: 'id' maps to id, and anything
			// int.TryParse rejects becomes 0. Spaces around a number are accepted by TryParse, but
			// ' id ' fails the exact comparison and becomes 0. An empty span adds nothing, so a
			// ')' followed by an operator pushes no extra value.
			Action<int> SafeParseVal = i => {
				if (sidx >= i) return;
				string str = expr.Substring(sidx, i - sidx);
				int val = 0;
				sidx = i;
				if (str.ToLower() == "id") val = id;
				else int.TryParse(str, out val);
				vals.Add(val);
			};
			// Pops the top operator and the two top values and pushes the result. Integer division
			// truncates, so 7/2 gives 3, and a zero divisor throws DivideByZeroException. The step
			// does nothing unless an operator and two values are present.
			Action CalculatVal = () => {
				if (ops.Count() == 0) return;
				if (vals.Count() < 2) return;
				char op = ops.LastOrDefault();
				int val1 = vals[vals.Count() - 2], val2 = vals[vals.Count() - 1];
				switch (op) {
				case '+': val1 += val2; break;
				case '-': val1 -= val2; break;
				case '*': val1 *= val2; break;
				case '/': val1 /= val2; break;
				}
				ops.RemoveAt(ops.Count() - 1);
				vals.RemoveAt(vals.Count() - 1);
				vals.RemoveAt(vals.Count() - 1);
				vals.Add(val1);
			};

			for (int i = 0; i < expr.Length; i++) {
				char ch = expr[i];
				switch (ch) {
				case '+':
				case '-':
				case '*':
				case '/':
					var nopr = GetOpPriority(ch);
					SafeParseVal(i);
					// Reduces only while every pending operator has both operands (values equal
					// operators plus one). A leading '-' has no left operand, so it is never
					// applied and '-5' evaluates to 5.
					while (ops.Count() > 0 && vals.Count() == ops.Count() + 1) {
						// Stops at an operator pushed before the innermost '(' (the bracket mark
						// equals the operator count). It also stops at an operator of lower
						// priority, which must wait for the new operator's right operand.
						if ((brkts.Count() > 0 && brkts.LastOrDefault() == ops.Count()) || GetOpPriority(ops.LastOrDefault()) < nopr) break;
						CalculatVal();
					}
					ops.Add(ch);
					sidx = i + 1;
					break;
				case '(':
					// Only the operator depth is stored. Brackets carry no value of their own, and
					// a ')' reduces the operators inside down to a single value and then drops
					// the mark.
					brkts.Add(ops.Count());
					sidx = i + 1;
					break;
				case ')':
					SafeParseVal(i);
					while (brkts.Count() > 0 && ops.Count() > brkts.LastOrDefault() && vals.Count() == ops.Count() + 1) CalculatVal();
					if (brkts.Count() > 0) brkts.RemoveAt(brkts.Count() - 1);
					sidx = i + 1;
					break;
				}
			}
			// Flushes the last operand and reduces what is left. With unbalanced input the topmost
			// value is returned, and an empty expression returns 0.
			SafeParseVal(expr.Length);
			while (ops.Count() > 0 && vals.Count() == ops.Count() + 1) CalculatVal();
			return vals.LastOrDefault();
		}
		/// <summary>
		/// Binding strength: * and / bind tighter than + and -, and any other character gets 0.
		/// </summary>
		protected int GetOpPriority(char op) {
			switch (op) {
			case '+':
			case '-':
				return 1;
			case '*':
			case '/':
				return 2;
			}
			return 0;
		}
		#endregion // Computed
		#region Method
		/// <summary>
		/// Builds the comment for one element. The argument box at position i is evaluated for id
		/// and gives the value of the i-th distinct placeholder, so boxes pair with placeholders in
		/// ascending number order, matching the $N labels the timer writes. Example: template 'Item
		/// $1' with its box holding 'id*2' gives 'Item 10' for id 5. Placeholders without a box
		/// yet, as before the first timer tick, become 0.
		/// </summary>
		public string GetComment(int id) {
			string expr = CommentExpression;
			var ids_ = GetSymbols();
			List<int> ids = new List<int>();
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < ids_.Count(); i++) {
				if (i >= tx_comment_args.Count()) ids.Add(0);
				else {
					string str = tx_comment_args[i].Text;
					ids.Add(GetSymbolValue(str, id));
				}
			}
			for (int i = 0; i < expr.Length; i++) {
				if (expr[i] != '$') { sb.Append(expr[i]); continue; }
				int j = i + 1;
				for (; j < expr.Length && char.IsDigit(expr[j]); j++) ;
				// A '$' that cannot be read as a known placeholder is copied literally and the
				// scan resumes at the next character, so any digits after it are copied as
				// ordinary text.
				if (j == i + 1) { sb.Append(expr[i]); continue; }
				int id_ = 0;
				if (!int.TryParse(expr.Substring(i + 1, j - i - 1), out id_)) { sb.Append(expr[i]); continue; }
				int idx = ids_.IndexOf(id_);
				if (idx < 0) { sb.Append(expr[i]); continue; }
				sb.Append(ids[idx].ToString());
				// Jumps past the digits; the loop's increment then lands on the first character
				// after them.
				i = j - 1;
			}
			return sb.ToString();
		}

		/// <summary>
		/// The data type choices depend on the base: a base whose default type is NULL gets only
		/// NULL types, and any other base (or no base) gets only the non-NULL types. Setting
		/// DataTypeList then re-selects DataType if the current one is no longer offered.
		/// </summary>
		protected void UpdateDataTypeList() {
			List<IValDataType> list = new List<IValDataType>();
			// With no source the list stays empty, which sets DataType to null.
			if (DataTypeSource != null) {
				if (Base?.DefaultDataType?.E == Enum_IValDataType.NULL)
					foreach (var dt in DataTypeSource) {
						if (dt.E == Enum_IValDataType.NULL) list.Add(dt);
					}
				else
					foreach (var dt in DataTypeSource) {
						if (dt.E != Enum_IValDataType.NULL) list.Add(dt);
					}
			}
			// A new list instance is assigned on every call, so the DataTypeList change handler
			// runs each time.
			DataTypeList = list;
		}
		#endregion // Method
		#region Event
		public event RoutedEventHandler Yes;
		public event RoutedEventHandler No;
		public event RoutedEventHandler Help;
		/// <summary>
		/// The placeholder rows are kept in step by polling. A background-priority timer checks
		/// every 500 ms while the control is visible and is stopped and dropped when it is hidden.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if (e.Property == UserControl.IsVisibleProperty) {
				if (IsVisible) {
					timer = new DispatcherTimer(DispatcherPriority.Background) {
						Interval = TimeSpan.FromMilliseconds(500),
					};
					timer.Tick += OnTimerTick;
					timer.Start();
				} else {
					timer.Stop();
					timer = null;
				}
			}
		}
		private DispatcherTimer timer = null;
		/// <summary>
		/// Makes the argument rows match the current placeholders: extra rows are removed from the
		/// end, missing rows are appended, then the labels are rewritten as $N. Boxes are matched
		/// by position, not by number. With placeholders $1 and $2, deleting $1 removes the last
		/// row, and the text typed for $1 now sits beside the $2 label.
		/// </summary>
		private void OnTimerTick(object sender, EventArgs e) {
			List<int> ids = GetSymbols();
			while (tx_comment_args.Count() > ids.Count()) {
				MTextBlock tl = tl_comment_args.LastOrDefault();
				MTextBox tb = tx_comment_args.LastOrDefault();
				GD_Comment.Children.Remove(tl);
				GD_Comment.Children.Remove(tb);
				// Argument rows are appended after all other row definitions, so dropping the last
				// definition matches the pair just removed.
				GD_Comment.RowDefinitions.RemoveAt(GD_Comment.RowDefinitions.Count() - 1);
				tl_comment_args.RemoveAt(tl_comment_args.Count() - 1);
				tx_comment_args.RemoveAt(tx_comment_args.Count() - 1);
			}
			while (tx_comment_args.Count() < ids.Count()) {
				MTextBlock tl = new MTextBlock();
				MTextBox tb = new MTextBox();
				// The new pair goes into a fresh 32-pixel row after all existing rows, with the
				// label in column 0 and the text box in column 1.
				int row = GD_Comment.RowDefinitions.Count;
				GD_Comment.Children.Add(tl);
				GD_Comment.Children.Add(tb);
				GD_Comment.RowDefinitions.Add(new RowDefinition() {
					Height = new GridLength(32, GridUnitType.Pixel),
				});
				Grid.SetRow(tl, row);
				Grid.SetRow(tb, row);
				Grid.SetColumn(tl, 0);
				Grid.SetColumn(tb, 1);
				tl_comment_args.Add(tl);
				tx_comment_args.Add(tb);
			}
			for (int i = 0; i < ids.Count(); i++) {
				tl_comment_args[i].Text = string.Format("${0}", ids[i]);
			}
		}
		/// <summary>
		/// Parallel lists: index i holds the label and text box of the i-th placeholder in
		/// ascending order, and the two lists always grow and shrink together.
		/// </summary>
		private List<MTextBlock> tl_comment_args=new List<MTextBlock>();
		private List<MTextBox> tx_comment_args = new List<MTextBox>();
		/// <summary>
		/// The buttons only forward clicks; nothing here validates the inputs or builds elements.
		/// </summary>
		private void BN_Yes_Click(object sender, RoutedEventArgs e) {
			Yes?.Invoke(this, e);
		}
		private void BN_No_Click(object sender, RoutedEventArgs e) {
			No?.Invoke(this, e);
		}
		private void BN_Help_Click(object sender, RoutedEventArgs e) {
			Help?.Invoke(this, e);
		}
		#endregion // Event
	}
}
