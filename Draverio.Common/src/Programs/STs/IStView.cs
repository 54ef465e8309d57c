/*
 * Declares the ST views. IStView is a WPF input element and monitor viewport with core, text,
 * character list, size, scale, caret offset and caret count. It has calls that set an offset, an
 * offset with a count, or a line and column. IStView2 is a smaller form whose Core is of type ISt.
 */
using System.Collections.Generic;
namespace Draverio.Common.Programs.STs
{
	public interface IStView : System.Windows.IInputElement, Mains.Monitor.IMonitorViewport
	{
		IStCore Core { get; set; }
		IList<char> CharList { get; }
		string Text { get; set; }
		double Scale { get; set; }
		double Width { get; set; }
		double Height { get; set; }
		int CaretOffset { get; }
		int CaretCount { get; }
		bool IsTab { get; set; }
		bool IsShowedInTab { get; set; }
		void SetOffset(int offset);
		void SetOffset(int offset, int count);
		void SetPosition(int line, int column);
		void CodeBack();
		void CodeReload();
		void ApplyFontAndColor();
	}
	public interface IStView2
	{
		ISt Core { get; set; }
		string Text { get; set; }
		double Scale { get; set; }
		void CodeBack();
		void SetOffset(int start, int count);
	}
}
