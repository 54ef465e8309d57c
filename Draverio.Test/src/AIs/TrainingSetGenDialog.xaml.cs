/*
 * A WPF dialog that collects an input folder and an output folder, then runs a TrainingSetGen on
 * them, either generating a training set or doing a trial match. Each folder is taken from the
 * directory of a file picked in an open or save dialog and stored in a dependency property. The
 * gen field acts as a busy guard shared by both run buttons. Each run's Succeed and Failed
 * handlers show a message, dispose the generator and clear the field, so a new run can start.
 */
using Draverio.Common.Dialogs;
using Draverio.Common.Properties;
using Microsoft.Win32;
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Draverio.Test.AIs
{
	/// <summary>
	/// TrainingSetGenDialog.xaml 的交互逻辑
	/// </summary>
	public partial class TrainingSetGenDialog : UserControl, IDialog
	{
		#region 构造函数

		public TrainingSetGenDialog()
		{
			InitializeComponent();
		}

		#endregion

		#region 依赖属性

		// 输入文件夹的路径
		public static readonly DependencyProperty InputDirProperty =
			DependencyProperty.Register("InputDir", typeof(string), typeof(TrainingSetGenDialog));

		// 输出文件夹的路径
		public static readonly DependencyProperty OutputDirProperty =
			DependencyProperty.Register("OutputDir", typeof(string), typeof(TrainingSetGenDialog));

		#endregion

		#region 属性

		/// <summary>
		/// 获取或设置存储文件的输入文件夹。
		/// </summary>
		public string InputDir
		{
			get { return (string)GetValue(InputDirProperty); }
			set { SetValue(InputDirProperty, value); }
		}

		/// <summary>
		/// 获取或设置输出文件夹。
		/// </summary>
		public string OutputDir
		{
			get { return (string)GetValue(OutputDirProperty); }
			set { SetValue(OutputDirProperty, value); }
		}

		/// <summary>
		/// 获取对话框标题。
		/// </summary>
		public object Title
		{
			get { return "训练集生成"; }
		}

		#endregion

		#region 事件

		/// <summary>
		/// 确定结束时发生。
		/// </summary>
		public event RoutedEventHandler Yes;

		/// <summary>
		/// 取消结束时发生。
		/// </summary>
		public event RoutedEventHandler No;

		#endregion

		#region 私有字段

		// 训练集生成器
		private TrainingSetGen gen;

		#endregion

		#region 事件处理器

		// 点击了输入文件夹按钮
		private void BN_InDir_Click(object sender, RoutedEventArgs e)
		{
			var dialog = new OpenFileDialog();
			var sb = new StringBuilder();
			// The filter has three entries: project files matching ssp or ssr, sr3 files and gxw
			// files, each written as a label and a pattern joined by a pipe.
			sb.Append(string.Format("{0}|*.{1};*.{2}|{3}|*.{4}|{5}|*.{6}",
				Draverio.Common.Properties.Resources.OpenDialog_ProjectFileVerAll, "ssp", "ssr",
				Draverio.Common.Properties.Resources.OpenDialog_SR3File, "sr3",
				Draverio.Common.Properties.Resources.OpenDialog_GXWFile, "gxw"));
			dialog.Filter = sb.ToString();
			// Only the folder of the chosen file is kept; the file name itself is dropped.
			if (dialog.ShowDialog() == true)
				InputDir = System.IO.Path.GetDirectoryName(dialog.FileName);
		}

		// 点击了输出文件夹按钮
		private void BN_OutDir_Click(object sender, RoutedEventArgs e)
		{
			var dialog = new SaveFileDialog();
			var sb = new StringBuilder();
			sb.Append("Xml file|*.xml");
			dialog.Filter = sb.ToString();
			// The chosen xml file name is also dropped; only its folder becomes OutputDir.
			if (dialog.ShowDialog() == true)
				OutputDir = System.IO.Path.GetDirectoryName(dialog.FileName);
		}

		// 点击了确认按钮
		// 执行训练集生成程序
		private void BN_Yes_Click(object sender, RoutedEventArgs e)
		{
			// A non-null gen means a run is still active, so the click is ignored rather than
			// starting a second generator.
			if (gen != null)
				return;
			gen = new TrainingSetGen(InputDir, OutputDir);

			gen.Succeed += (sender2, e2) =>
			{
				// Dispatcher.Invoke shows the message box on the control's UI thread, whichever
				// thread raises the event.
				Dispatcher.Invoke(new Action(() => MessageBox.Show("训练集生成成功！")));
				gen.Dispose();
				// Clearing the field reopens the guard for the next click.
				gen = null;
			};

			gen.Failed += (sender2, e2) =>
			{
				Dispatcher.Invoke(new Action(() => MessageBox.Show("训练集生成失败。")));
				gen.Dispose();
				gen = null;
			};

			gen.Exec();
		}

		// 测试性地进行配对
		private void BN_MatchNat_Click(object sender, RoutedEventArgs e)
		{
			// Uses the same gen field as BN_Yes_Click, so a match and a generation cannot overlap.
			if (gen != null)
				return;
			gen = new TrainingSetGen(InputDir, OutputDir);

			gen.Succeed += (sender2, e2) =>
			{
				Dispatcher.Invoke(new Action(() => MessageBox.Show("配对成功！")));
				gen.Dispose();
				gen = null;
			};

			gen.Failed += (sender2, e2) =>
			{
				Dispatcher.Invoke(new Action(() => MessageBox.Show("配对失败。")));
				gen.Dispose();
				gen = null;
			};

			gen.MatchNatureModel();
		}

		// 点击取消按钮
		private void BN_No_Click(object sender, RoutedEventArgs e)
		{
			// Cancel only raises No; if nothing subscribes, nothing happens.
			No?.Invoke(this, e);
		}

		#endregion

	}
}
