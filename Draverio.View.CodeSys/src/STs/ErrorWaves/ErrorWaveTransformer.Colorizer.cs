/*
 * Underlines structured-text errors with a wavy decoration in an AvalonEdit editor. For each
 * document line it asks the POU for errors overlapping that line, clips each error span to the
 * line, and restyles just that part.
 */
using ICSharpCode.AvalonEdit.Rendering;
using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.UI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.TextFormatting;

namespace Draverio.View.CodeSys.STs.ErrorWaves
{
	/// <summary>
	/// エラーテキストにエラーマークを付ける
	/// </summary>
	public class ErrorWaveTransformer : DocumentColorizingTransformer
	{
		private IPou core;
		/// <summary>
		/// Set to the error being applied just before each ChangeLinePart call.
		/// </summary>
		private IStError currenterror;

		/// <summary>
		///コンストラクタ
		/// </summary>
		/// <param name="_core"></param>
		public ErrorWaveTransformer( IPou _core )
		{
			this.core = _core;
		}

		/// <summary>
		///POU
		/// </summary>
		public IPou Core 
		{
			get
			{
				return this.core;
			}
		}

		/// <summary>
		///色付け
		/// </summary>
		/// <param name="line"></param>
		protected override void ColorizeLine( ICSharpCode.AvalonEdit.Document.DocumentLine line )
		{
			if ( core == null ) return;
			foreach ( IStError i in core.GetCodeErrors( line.Offset , line.Length ) )
			{
				// x1 is inclusive. An error at Index 8 with Length 5 gives 8..12; clipped to a
				// line at offset 10, length 20, that becomes 10..12.
				int x0 = i.Index;
				int x1 = i.Index + i.Length - 1;
				x0 = Math.Max( x0 , line.Offset );
				x1 = Math.Min( x1 , line.Offset + line.Length - 1 );
				// A zero-length error gives x1 = x0 - 1 and is skipped, as is any span falling
				// wholly outside the line.
				if ( x0 <= x1 )
				{
					currenterror = i;
					// ChangeLinePart takes an exclusive end, hence x1 + 1, so the example above
					// yields (10, 13).
					ChangeLinePart( x0 , x1 + 1 , ApplyErrorWave );
				}
			}
		}

		private void ApplyErrorWave( VisualLineElement obj )
		{
			// Replaces the element's text decorations with a single-entry collection holding only
			// the error wave.
			obj.TextRunProperties.SetTextDecorations( new TextDecorationCollection() { MTextBlock.ErrorWave } );
		}

	}
}
