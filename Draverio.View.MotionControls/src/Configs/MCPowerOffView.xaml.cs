using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using static Draverio.Common.App;
using Draverio.Common.Programs.Values;
using Draverio.Common.MotionControls.PowerOffs;
using Draverio.Common.Collection;
using System.Linq;
using Draverio.Common.UI;

namespace Draverio.View.MotionControls.Configs
{
	/// <summary>
	/// Microsoft Visual Studio Generated Documentation : MCPowerOffView 界面。
	/// </summary>
	public partial class MCPowerOffView : UserControl
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MCPowerOffView()
		{
			// InitializeComponent has to run before anything else in the constructor, because the
			// click handlers read DG_Items, which the XAML creates.
			InitializeComponent();
		}

		#region コアオブジェクト

		/// <summary>
		/// 変更通知プロパティ : コアオブジェクト です。
		/// 作成目的 : MCPowerOffView.Core 変更通知プロパティのためです。
		/// </summary>
		public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IPowerOffCollection),
			typeof(MCPowerOffView), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト です。
		/// 作成目的 : MCPowerOffView.Core 変更通知プロパティのためです。
		/// </summary>
		public IPowerOffCollection Core
		{
			get
			{
				return (IPowerOffCollection)base.GetValue(CoreProperty);
			}
			set
			{
				base.SetValue(CoreProperty, value);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCPowerOffView.Core 変更通知プロパティのためです。
		/// This : ( MCPowerOffView ) 対象オブジェクト です。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The callback is static and shared by every instance, so the type test sends the
			// change only to the view that owns it.
			if (d is MCPowerOffView)
			{
				((MCPowerOffView)d).OnCoreChanged(e);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : コアオブジェクト ( Core ) が変更されました。
		/// 作成目的 : MCPowerOffView.Core 変更通知プロパティのためです。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
		{
			// 読み込む対象がある場合
			if (this.Core != null)
			{
                // 項目のリストを作る
                this.Items = new QListFace<IPowerOff>(this.Core);
			}

			// ない場合
			else
			{
				// 空のリスト
				this.Items = new List<IPowerOff>();
			}

        }

        #endregion

        #region 停電保持項目のリスト

        /// <summary>
        /// 変更通知プロパティ : 停電保持項目のリスト です。
        /// 作成目的 : MCPowerOffView.Items 変更通知プロパティのためです。
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(IList<IPowerOff>),
			typeof(MCPowerOffView), new PropertyMetadata(new List<IPowerOff>(), new PropertyChangedCallback(OnPropertyChanged_Items)));

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 停電保持項目のリスト です。
		/// 作成目的 : MCPowerOffView.Items 変更通知プロパティのためです。
		/// </summary>
		public IList<IPowerOff> Items
		{
			get
			{
				return (IList<IPowerOff>)base.GetValue(ItemsProperty);
			}
			set
			{
				// Items is replaced whenever Core changes. It wraps Core when one is set and is a
				// new empty list otherwise, so the grid is never bound to null.
				base.SetValue(ItemsProperty, value);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 停電保持項目のリスト が変更されました。
		/// 作成目的 : MCPowerOffView.Items 変更通知プロパティのためです。
		/// This : ( MCPowerOffView ) 対象オブジェクト です。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		private static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MCPowerOffView)
			{
				((MCPowerOffView)d).OnItemsChanged(e);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 停電保持項目のリスト が変更されました。
		/// 作成目的 : MCPowerOffView.Items 変更通知プロパティのためです。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		protected virtual void OnItemsChanged(DependencyPropertyChangedEventArgs e)
		{
        }

        #endregion

        #region 値一覧

        /// <summary>
        /// 変更通知プロパティ : 値一覧 です。
        /// 作成目的 : MCPowerOffView.RegisterBaseList 変更通知プロパティのためです。
        /// </summary>
        public static readonly DependencyProperty RegisterBaseListProperty = DependencyProperty.Register("RegisterBaseList", typeof(IList<IValBaseType>),
			typeof(MCPowerOffView), new PropertyMetadata(new List<IValBaseType>(), new PropertyChangedCallback(OnPropertyChanged_RegisterBaseList)));

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 値一覧 です。
		/// 作成目的 : MCPowerOffView.RegisterBaseList 変更通知プロパティのためです。
		/// </summary>
		public IList<IValBaseType> RegisterBaseList
		{
			get
			{
				return (IList<IValBaseType>)base.GetValue(RegisterBaseListProperty);
			}
			set
			{
				// The list is rebuilt each time the view becomes visible, so a value set here from
				// outside lasts only until the next showing.
				base.SetValue(RegisterBaseListProperty, value);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 値一覧 が変更されました。
		/// 作成目的 : MCPowerOffView.RegisterBaseList 変更通知プロパティのためです。
		/// This : ( MCPowerOffView ) 対象オブジェクト です。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		private static void OnPropertyChanged_RegisterBaseList(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MCPowerOffView)
			{
				((MCPowerOffView)d).OnRegisterBaseListChanged(e);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 値一覧 が変更されました。
		/// 作成目的 : MCPowerOffView.RegisterBaseList 変更通知プロパティのためです。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		protected virtual void OnRegisterBaseListChanged(DependencyPropertyChangedEventArgs e)
		{
        }

        #endregion

        #region 値

        /// <summary>
        /// 変更通知プロパティ : 値 です。
        /// 作成目的 : MCPowerOffView.RegisterBase 変更通知プロパティのためです。
        /// </summary>
        public static readonly DependencyProperty RegisterBaseProperty = DependencyProperty.Register("RegisterBase", typeof(IValBaseType),
			typeof(MCPowerOffView), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_RegisterBase)));

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 値 です。
		/// 作成目的 : MCPowerOffView.RegisterBase 変更通知プロパティのためです。
		/// </summary>
		public IValBaseType RegisterBase
		{
			get
			{
				return (IValBaseType)base.GetValue(RegisterBaseProperty);
			}
			set
			{
				// Assigning a register type recomputes both the start address bound and the count
				// bound. With null, the start bound becomes 0 and the count bound becomes 1.
				base.SetValue(RegisterBaseProperty, value);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 値 が変更されました。
		/// 作成目的 : MCPowerOffView.RegisterBase 変更通知プロパティのためです。
		/// This : ( MCPowerOffView ) 対象オブジェクト です。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		private static void OnPropertyChanged_RegisterBase(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MCPowerOffView)
			{
				((MCPowerOffView)d).OnRegisterBaseChanged(e);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 値 が変更されました。
		/// 作成目的 : MCPowerOffView.RegisterBase 変更通知プロパティのためです。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		protected virtual void OnRegisterBaseChanged(DependencyPropertyChangedEventArgs e)
		{
            // A new register type moves both bounds. The start bound depends on the current count
            // and the count bound on the current start, so both are measured again against the new
            // End or EEnd. For the start bound, EEnd is used whenever HasEx is true.
            this.UpdateStartAddressMaxinum();
            this.UpdateInputtedCountMaxinum();
        }

        #endregion

        #region 開始アドレス

        /// <summary>
        /// 変更通知プロパティ : 開始アドレス です。
        /// 作成目的 : MCPowerOffView.StartAddress 変更通知プロパティのためです。
        /// </summary>
        public static readonly DependencyProperty StartAddressProperty = DependencyProperty.Register("StartAddress", typeof(int),
			typeof(MCPowerOffView), new PropertyMetadata(0, new PropertyChangedCallback(OnPropertyChanged_StartAddress)));

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 開始アドレス です。
		/// 作成目的 : MCPowerOffView.StartAddress 変更通知プロパティのためです。
		/// </summary>
		public int StartAddress
		{
			get
			{
				return (int)base.GetValue(StartAddressProperty);
			}
			set
			{
				base.SetValue(StartAddressProperty, value);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 開始アドレス が変更されました。
		/// 作成目的 : MCPowerOffView.StartAddress 変更通知プロパティのためです。
		/// This : ( MCPowerOffView ) 対象オブジェクト です。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		private static void OnPropertyChanged_StartAddress(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MCPowerOffView)
			{
				((MCPowerOffView)d).OnStartAddressChanged(e);
			}
		}

        /// <summary>
        /// 変更通知プロパティ アクセサメソッド : 開始アドレス が変更されました。
        /// 作成目的 : MCPowerOffView.StartAddress 変更通知プロパティのためです。
        /// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
        /// </summary>
        protected virtual void OnStartAddressChanged(DependencyPropertyChangedEventArgs e)
		{
            // Start and count limit each other. A new start changes only the count bound, and a
            // new count changes only the start bound, so start + count - 1 is kept from passing
            // the range end. Example: End 99 and start 90 give a count bound of 99 - 90 + 1 = 10,
            // and count 10 then gives a start bound of 99 - 10 + 1 = 90.
            this.UpdateInputtedCountMaxinum();
        }

        #endregion

        #region 開始アドレスの最大値

        /// <summary>
        /// 変更通知プロパティ : 開始アドレスの最大値 です。
        /// 作成目的 : MCPowerOffView.StartAddressMaxinum 変更通知プロパティのためです。
        /// </summary>
        public static readonly DependencyProperty StartAddressMaxinumProperty = DependencyProperty.Register("StartAddressMaxinum", typeof(int),
			typeof(MCPowerOffView), new PropertyMetadata(1, new PropertyChangedCallback(OnPropertyChanged_StartAddressMaxinum)));

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 開始アドレスの最大値 です。
		/// 作成目的 : MCPowerOffView.StartAddressMaxinum 変更通知プロパティのためです。
		/// </summary>
		public int StartAddressMaxinum
		{
			get
			{
				return (int)base.GetValue(StartAddressMaxinumProperty);
			}
			set
			{
				base.SetValue(StartAddressMaxinumProperty, value);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 開始アドレスの最大値 が変更されました。
		/// 作成目的 : MCPowerOffView.StartAddressMaxinum 変更通知プロパティのためです。
		/// This : ( MCPowerOffView ) 対象オブジェクト です。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		private static void OnPropertyChanged_StartAddressMaxinum(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MCPowerOffView)
			{
				((MCPowerOffView)d).OnStartAddressMaxinumChanged(e);
			}
		}

        /// <summary>
        /// 変更通知プロパティ アクセサメソッド : 開始アドレスの最大値 が変更されました。
        /// 作成目的 : MCPowerOffView.StartAddressMaxinum 変更通知プロパティのためです。
        /// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
        /// </summary>
        protected virtual void OnStartAddressMaxinumChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 開始アドレスの最大値を更新
        /// </summary>
        protected void UpdateStartAddressMaxinum()
        {
            // 読み込む対象がない場合
            if (this.RegisterBase == null)
            {
                // 最大値に
                this.StartAddressMaxinum = 0;
            }

            // 拡張範囲がある場合
            else if (this.RegisterBase.HasEx)
            {
                // 最大値に
                this.StartAddressMaxinum = this.RegisterBase.EEnd - this.InputtedCount + 1;
            }

            // 通常範囲の場合
            else
            {
                // 最大値に
                this.StartAddressMaxinum = this.RegisterBase.End - this.InputtedCount + 1;
            }
        }

        #endregion

        #region 登録数

        /// <summary>
        /// 変更通知プロパティ : 登録数 です。
        /// 作成目的 : MCPowerOffView.InputtedCount 変更通知プロパティのためです。
        /// </summary>
        public static readonly DependencyProperty InputtedCountProperty = DependencyProperty.Register("InputtedCount", typeof(int),
			typeof(MCPowerOffView), new PropertyMetadata(1, new PropertyChangedCallback(OnPropertyChanged_InputtedCount)));

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 登録数 です。
		/// 作成目的 : MCPowerOffView.InputtedCount 変更通知プロパティのためです。
		/// </summary>
		public int InputtedCount
		{
			get
			{
				return (int)base.GetValue(InputtedCountProperty);
			}
			set
			{
				base.SetValue(InputtedCountProperty, value);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 登録数 が変更されました。
		/// 作成目的 : MCPowerOffView.InputtedCount 変更通知プロパティのためです。
		/// This : ( MCPowerOffView ) 対象オブジェクト です。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		private static void OnPropertyChanged_InputtedCount(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MCPowerOffView)
			{
				((MCPowerOffView)d).OnInputtedCountChanged(e);
			}
		}

        /// <summary>
        /// 変更通知プロパティ アクセサメソッド : 登録数 が変更されました。
        /// 作成目的 : MCPowerOffView.InputtedCount 変更通知プロパティのためです。
        /// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
        /// </summary>
        protected virtual void OnInputtedCountChanged(DependencyPropertyChangedEventArgs e)
		{
            // A new count changes only the start bound. With HasEx it is EEnd - count + 1,
            // otherwise End - count + 1, and with no register type it is 0. Example: EEnd 199 and
            // count 50 give a start bound of 150.
            this.UpdateStartAddressMaxinum();
        }

        #endregion

        #region 登録数の最大値

        /// <summary>
        /// 変更通知プロパティ : 登録数の最大値 です。
        /// 作成目的 : MCPowerOffView.InputtedCountMaxinum 変更通知プロパティのためです。
        /// </summary>
        public static readonly DependencyProperty InputtedCountMaxinumProperty = DependencyProperty.Register("InputtedCountMaxinum", typeof(int),
			typeof(MCPowerOffView), new PropertyMetadata(1, new PropertyChangedCallback(OnPropertyChanged_InputtedCountMaxinum)));

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 登録数の最大値 です。
		/// 作成目的 : MCPowerOffView.InputtedCountMaxinum 変更通知プロパティのためです。
		/// </summary>
		public int InputtedCountMaxinum
		{
			get
			{
				return (int)base.GetValue(InputtedCountMaxinumProperty);
			}
			set
			{
				// For the count bound, ContainEx is tested before Contain, so a start inside the
				// extended range is measured up to EEnd. A start in neither range allows a count
				// of 1 only.
				base.SetValue(InputtedCountMaxinumProperty, value);
			}
		}

		/// <summary>
		/// 変更通知プロパティ アクセサメソッド : 登録数の最大値 が変更されました。
		/// 作成目的 : MCPowerOffView.InputtedCountMaxinum 変更通知プロパティのためです。
		/// This : ( MCPowerOffView ) 対象オブジェクト です。
		/// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
		/// </summary>
		private static void OnPropertyChanged_InputtedCountMaxinum(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MCPowerOffView)
			{
				((MCPowerOffView)d).OnInputtedCountMaxinumChanged(e);
			}
		}

        /// <summary>
        /// 変更通知プロパティ アクセサメソッド : 登録数の最大値 が変更されました。
        /// 作成目的 : MCPowerOffView.InputtedCountMaxinum 変更通知プロパティのためです。
        /// e : ( System.Windows.DependencyPropertyChangedEventArgs ) イベントの引数 です。
        /// </summary>
        protected virtual void OnInputtedCountMaxinumChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// 登録数の最大値を更新
        /// </summary>
        protected void UpdateInputtedCountMaxinum()
        {
            // 読み込む対象がない場合
            if (this.RegisterBase == null)
            {
                // 最大値に
                this.InputtedCountMaxinum = 1;
            }

            // 拡張範囲内な場合
            else if (this.RegisterBase.ContainEx(this.StartAddress))
            {
                // 最大値に
                this.InputtedCountMaxinum = this.RegisterBase.EEnd - this.StartAddress + 1;
            }

            // 通常範囲内な場合
            else if (this.RegisterBase.Contain(this.StartAddress))
            {
                // 最大値に
                this.InputtedCountMaxinum = this.RegisterBase.End - this.StartAddress + 1;
            }

            // この設定は不正
            else
            {
                // 最大値に
                this.InputtedCountMaxinum = 1;
            }
        }

        #endregion

        /// <summary>
        /// プロパティが変更されたときの応答
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			// The base call comes first so WPF handles the change before the list is rebuilt. Only
			// a switch of IsVisible to true is acted on. On each showing, the usable register
			// types are read again from the current project's device, and the selection is reset
			// to the first one, which reruns both bound updates. With no project or device, the
			// list is empty and the selection becomes null.
			base.OnPropertyChanged(e);

			// 表示対象の場合
			if (e.Property == UIElement.IsVisibleProperty && this.IsVisible)
			{
                // プロジェクトの情報から 使用可能な値を決める
                var _pro = MC.Pro;

                // プロジェクトが与えられている場合
                if (_pro?.Device is var _dev && _dev != null)
                {
                    // 使用可能なデバイス一覧を取得
                    RegisterBaseList = _dev.Vals.Where(_bas =>
                    {
                        // Each register type is kept or dropped by its E value. The stacked case
                        // labels all fall through to the single return false.
                        switch (_bas.E)
                        {
                            case Enum_IValBaseType.NULL: // 未定義だけは使用不可

                            // The external port types (the device's I/O and its extension I/O)
                            // are left out together with NULL and the constants.
                            case Enum_IValBaseType.X: // 外部ポートへの値の入力は不可能
                            case Enum_IValBaseType.Y:
                            case Enum_IValBaseType.EX:
                            case Enum_IValBaseType.EY: // 外部ポートへの値の入力は不可能

                            case Enum_IValBaseType.K:
                            case Enum_IValBaseType.H:
                                // この変数は使用不可能
                                return false;
                            // Every type not named above is allowed, so a new member of
                            // Enum_IValBaseType appears in the list unless a case is added for it.
                            default:
                                // この変数は使用可能
                                return true;
                        }
                    }).ToList();
                }

                // プロジェクトがない場合
                else
                {
                    // からの情報
                    this.RegisterBaseList = new List<IValBaseType>();
                }

                // 初期位置を決める
                this.RegisterBase = this.RegisterBaseList.FirstOrDefault();
            }
		}

		/// <summary>
		/// 追加ボタンを押したときの応答
		/// </summary>
		private void BN_Add_Click(object sender, RoutedEventArgs e)
		{
			// 読み込む対象がない場合
			if (this.Core is null)
			{
				// キャンセル
				return;
			}

			// 項目がない場合
			if (this.RegisterBase is null)
			{
				// キャンセル
				return;
			}

			// 入力した要素を追加
			this.Core.Add(this.RegisterBase, this.StartAddress, this.InputtedCount);
		}

        /// <summary>
        /// 削除ボタンを押したときの応答
        /// </summary>
        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            // 読み込む対象がない場合
            if (this.Core is null)
            {
                // キャンセル
                return;
            }

            // 選択している項目がない場合
            if (this.DG_Items.SelectedItem is null)
            {
                // キャンセル
                return;
            }

            // 選択している行の開始位置を取得
            int _y = this.DG_Items.SelectedRect.Y;

            // 選択している行数を取得
            int _h = this.DG_Items.SelectedRect.H;

            // 選択しているデータをリストから消去
            this.Core.RemoveRange(_y, _h);
        }

        /// <summary>
        /// 全削除ボタンを押したときの応答
        /// </summary>
        private void BN_RemoveAll_Click(object sender, RoutedEventArgs e)
        {
            // 読み込む対象がない場合
            if (this.Core is null)
            {
                // キャンセル
                return;
            }

            // クリアする
            this.Core.Clear();
        }



    }
}
