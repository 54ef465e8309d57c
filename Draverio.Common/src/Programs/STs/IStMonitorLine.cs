/*
 * Exposes the WPF Dispatcher of a monitor line together with Update, and each viewport element
 * points back to its line.
 */
using System.Windows.Threading;
namespace Draverio.Common.Programs.STs
{
	public interface IStMonitorLine
	{
		Dispatcher Dispatcher { get; }
		void Update();
	}
	public interface IStMonitorViewportElement
	{
		IStMonitorLine Parent { get; }
	}
}
