/*
 * Test settings dialog. The start button parses three positive integers, opens a DiagramBBTest,
 * adds sine groups and runs the test for the given number of minutes, then raises Yes; Title is
 * implemented explicitly for the dialog interface.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Test.Diagrams
{
	/// <summary>
	/// DiagramBBSetting.xaml 的交互逻辑
	/// </summary>
	public partial class DiagramBBSetting : UserControl, Common.Dialogs.IDialog
	{
		public DiagramBBSetting()
		{
			InitializeComponent();
		}

		object Common.Dialogs.IDialog.Title { get => "时序图测试"; }
		public event RoutedEventHandler Yes;
		public event RoutedEventHandler No;

		private void BN_Start_Click(object sender, RoutedEventArgs e)
		{
			// Parse failures and non-positive inputs land in the catch, which shows the message
			// and skips Yes. If Open returns false, Yes is still raised without running the test.
			try
			{
				var t_grps = int.Parse(TX_Groups.Text);
				var t_diff = int.Parse(TX_Diff.Text);
				var t_span = int.Parse(TX_Span.Text);
				if (t_grps <= 0) throw new Exception("组数必须大于0。");
				if (t_diff <= 0) throw new Exception("曲线复杂度必须大于0。");
				if (t_span <= 0) throw new Exception("时间跨度必须大于0。");
				var t_test = new DiagramBBTest();
				if (t_test.Open())
				{
					t_test.AddSins(t_grps, t_diff);
					t_test.Test(TimeSpan.FromMinutes(t_span));
				}
				Yes?.Invoke(this, e);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void BN_Close_Click(object sender, RoutedEventArgs e)
		{
			No?.Invoke(this, e);
		}
	}
}
