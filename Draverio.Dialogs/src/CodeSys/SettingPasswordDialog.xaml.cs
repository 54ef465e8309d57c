/*
 * Collects a use-password flag and a new password entered twice. The two entries are held as
 * MD5String values in dependency properties for binding. The user's choice is reported by raising
 * Yes or No from the matching button click, with the dialog as sender. Callers read the three
 * properties after Yes.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.CodeSys
{
	/// <summary>
	/// SettingPasswordDialog.xaml 的交互逻辑
	/// </summary>
	public partial class SettingPasswordDialog : UserControl, IDialog
	{

		public static readonly DependencyProperty UsePasswordProperty = DependencyProperty.Register(
			"UsePassword", typeof(bool), typeof(SettingPasswordDialog),
				new PropertyMetadata(false));

		/// <summary>
		/// The default MD5String is created once in the metadata and shared as the initial value by
		/// every instance until a value is set.
		/// </summary>
		public static readonly DependencyProperty MD5NewPasswordProperty = DependencyProperty.Register(
			"MD5NewPassword", typeof(MD5String), typeof(SettingPasswordDialog),
				new PropertyMetadata(new MD5String()));

		public static readonly DependencyProperty MD5NewPasswordRetryProperty = DependencyProperty.Register(
			"MD5NewPasswordRetry", typeof(MD5String), typeof(SettingPasswordDialog),
				new PropertyMetadata(new MD5String()));

		public SettingPasswordDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Title
		/// </summary>
		object IDialog.Title
		{
			get
			{
				// This title is a fixed literal rather than a lookup through App.LS.
				return "密码设置";
			}
		}

		public bool UsePassword
		{
			get
			{
				return (bool)GetValue(UsePasswordProperty);
			}
			set
			{
				SetValue(UsePasswordProperty, value);
			}
		}

		public MD5String MD5NewPassword
		{
			get
			{
				return (MD5String)GetValue(MD5NewPasswordProperty);
			}
			set
			{
				SetValue(MD5NewPasswordProperty, value);
			}
		}

		public MD5String MD5NewPasswordRetry
		{
			get
			{
				return (MD5String)GetValue(MD5NewPasswordRetryProperty);
			}
			set
			{
				SetValue(MD5NewPasswordRetryProperty, value);
			}
		}

		public event RoutedEventHandler Yes;
		public event RoutedEventHandler No;

		private void BN_Yes_Click(object sender, RoutedEventArgs e)
		{
			this.Yes?.Invoke(this, e);
		}

		private void BN_No_Click(object sender, RoutedEventArgs e)
		{
			this.No?.Invoke(this, e);
		}
	}
}
