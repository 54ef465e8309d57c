/*
 * Pairs one image file path with an editable list of stamp placements (MMDStampTo) and decodes the
 * image only when Source is first read. Save writes the file name and one child element per stamp,
 * and Load rebuilds the stamp list from those children.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace Draverio.MarkDown.ImageRedraws
{
	/// <summary>
	/// 画像を描きなおすやつ
	/// </summary>
	public class MMDImageRedrawer
	{
		private string url;
		private string name;
		private ImageSource source;
		private List<MMDStampTo> redraws = new List<MMDStampTo>();

		/// <summary>
		/// 初期化する
		/// </summary>
		public MMDImageRedrawer(string _url)
		{
			url = _url;
			// Only the file-name part of the path is kept as the display name, for example
			// "img/a.png" gives "a.png".
			name = Path.GetFileName(url);
			source = null;
		}

		/// <summary>
		/// 画像の在り処
		/// </summary>
		public string Url { get { return url; } }
		/// <summary>
		/// 画像の名前
		/// </summary>
		public string Name { get { return name; } }
		/// <summary>
		/// 画像
		/// </summary>
		public ImageSource Source { get { return _GetSource(); } }
		/// <summary>
		/// スタンプリスト
		/// </summary>
		public IList<MMDStampTo> Redraws { get { return redraws; } }

		/// <summary>
		/// 画像を取得する
		/// </summary>
		/// <returns></returns>
		protected ImageSource _GetSource()
		{
			// The decoded frame is cached, so the file is opened only on the first read and never
			// reopened afterwards.
			if (source != null)
				return source;

			using (var fs = File.OpenRead(url))
			{
				// OnLoad makes the decoder read all pixels before the using block closes the
				// stream. Freezing the frame makes it immutable and usable from other threads.
				var bd = BitmapDecoder.Create(fs, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
				bd.Frames[0].Freeze();
				source = bd.Frames[0];
			}
			return source;
		}

		/// <summary>
		/// XML操作
		/// </summary>
		public void Save(XElement xe)
		{
			xe.SetV("Name", Name);
			foreach (var redraw in Redraws)
			{
				redraw.Save(xe.AddC("Redraw"));
			}
		}

		/// <summary>
		/// XML操作
		/// </summary>
		public void Load(XElement xe)
		{
			// Any existing stamps are discarded first, so calling Load twice does not duplicate
			// them. Child elements not named "Redraw" are ignored.
			redraws.Clear();
			foreach (var child in xe.Elements())
			{
				if (child.Name.LocalName == "Redraw")
				{
					var stampto = new MMDStampTo(this, child);
					redraws.Add(stampto);
				}
			}
		}
	}
}
