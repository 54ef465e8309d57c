/*
 * Entry point that classifies the parent process into a start environment, then either runs the
 * WPF app or relaunches itself elevated. Launches from a debugger or a known tool host skip the
 * administrator check. Any other launch needs the Administrator role; otherwise the process asks
 * for elevation through runas and exits. Before the app runs, it fills global start info on
 * Draverio.Common.App. Tool hosts get their parent process and an edition. Other launches treat
 * the arguments as a file name.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using Draverio.Common;
using System.Text;
using System.Linq;
using System.Windows;
namespace AlmeRo
{
	public static class StartPoint
	{
		public static StartEnv StartEnv { get; private set; }

		public static string[] StartArgs { get; private set; }
		[STAThread()]
		private static void Main(string[] args)
		{
			Process parentProcess = ProcessExtensions.GetParentProcess();
			string parentName = parentProcess?.ProcessName;
			// A missing parent or empty name counts as Others. Matches are case-insensitive
			// substrings, and the first match wins, so "MySkToolHost" is SkTool.
			if (string.IsNullOrEmpty(parentName))
			{
				StartEnv = StartEnv.Others;
			}
			else if (parentName.IndexOf("devenv", StringComparison.CurrentCultureIgnoreCase) >= 0)
			{
				StartEnv = StartEnv.Debugger;
			}
			else if (parentName.IndexOf("satool", StringComparison.CurrentCultureIgnoreCase) >= 0)
			{
				StartEnv = StartEnv.SaTool;
			}
			else if (parentName.IndexOf("sktool", StringComparison.CurrentCultureIgnoreCase) >= 0)
			{
				StartEnv = StartEnv.SkTool;
			}
			else if (parentName.IndexOf("hmimanager", StringComparison.CurrentCultureIgnoreCase) >= 0)
			{
				// Both hmi hosts are treated like sktool and so get the Professional edition.
				StartEnv = StartEnv.SkTool;
			}
			else if (parentName.IndexOf("hmitool", StringComparison.CurrentCultureIgnoreCase) >= 0)
			{
				StartEnv = StartEnv.SkTool;
			}
			else
			{
				StartEnv = StartEnv.Others;
			}
			StartArgs = args;
			// Debugger launches skip the role check and take the default branch, using the
			// arguments as a file name.
			if (StartEnv != StartEnv.Others || CheckPrincipal())
			{
				Draverio.Common.App.CalnoRioStartInfo = new CalnoRioStartInfo();
				switch (StartEnv)
				{
				case StartEnv.SaTool:
				case StartEnv.SkTool:
					Draverio.Common.App.MitarixDrawStartInfo = new MitarixDrawStartInfo();
					Draverio.Common.App.MitarixDrawStartInfo.Process = parentProcess;
					if (StartEnv == StartEnv.SaTool)
					{
						Draverio.Common.App.MitarixDrawStartInfo.Version = MitarixDrawVersion.Simple;
					}
					else
					{
						Draverio.Common.App.MitarixDrawStartInfo.Version = MitarixDrawVersion.Professional;
					}
					break;
				default:
					if (args.Length != 0)
					{
						// Rejoins arguments the shell split on spaces, e.g. ["C:\My", "Doc.x"]
						// gives "C:\My Doc.x".
						Draverio.Common.App.CalnoRioStartInfo.OpennedFilename = string.Join(" ", args);
					}
					break;
				}
				new App().Run();
			}
			else
			{
				ProcessStartInfo processStartInfo = new ProcessStartInfo();
				processStartInfo.FileName = System.Windows.Forms.Application.ExecutablePath;
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append("\"");
				// The whole list is wrapped in one pair of quotes, so ["a", "b"] becomes "\"a b\""
				// and the elevated instance receives the single argument "a b".
				stringBuilder.Append(string.Join(" ", args));
				stringBuilder.Append("\"");
				processStartInfo.Arguments = stringBuilder.ToString();
				// The runas verb asks Windows for elevation, which only the shell does; this process
				// then exits without running the app.
				processStartInfo.UseShellExecute = true;
				processStartInfo.Verb = "runas";
				try
				{
					Process.Start(processStartInfo);
				}
				catch (System.ComponentModel.Win32Exception)
				{
					// Elevation was declined; exit without running the app.
				}
			}
		}

		private static bool CheckPrincipal()
		{
			// True only when the current Windows identity is in the built-in Administrators role.
			return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
		}
	}
}
