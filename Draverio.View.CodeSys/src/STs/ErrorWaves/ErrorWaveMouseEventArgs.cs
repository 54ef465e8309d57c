/*
 * Event data for a mouse event on an error-underlined span. It pairs the AvalonEdit visual line
 * element with the structured-text error, both fixed at construction by private setters.
 */
using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.UI;
using System;
using ICSharpCode.AvalonEdit.Rendering;

namespace Draverio.View.CodeSys.STs.ErrorWaves
{
	/// <summary>
	///イベント引数
	/// </summary>
	public class ErrorWaveMouseEventArgs : EventArgs
	{
		public ErrorWaveMouseEventArgs( VisualLineElement _VisualLineElement , IStError _Error )
		{
			this.VisualLineElement = _VisualLineElement;
			this.Error             = _Error;
		}

		/// <summary>
		///要素
		/// </summary>
		public VisualLineElement VisualLineElement
		{
			get;
			private set;
		}

		/// <summary>
		///エラー
		/// </summary>
		public IStError Error
		{
			get;
			private set;
		}
	}
}
