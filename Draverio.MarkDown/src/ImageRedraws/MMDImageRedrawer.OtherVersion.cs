using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace Draverio.MarkDown.ImageRedraws {
	/// <summary>
	/// Provides the image redraws support.
	/// </summary>
	public class MMDImageRedrawer {

		// The url of image.
		private string url;
		// The name of image.
		private string name;

		// The image source.
		private ImageSource source;

		// The redraws of the image.
		private List<MMDStampTo> redraws = new List<MMDStampTo> ();

		/// <summary>
		/// New a redrawer.
		/// </summary>
		/// <param name="_url"></param>
		public MMDImageRedrawer (string _url) {
			url = _url;
			// The name is only the file part of the url, so two images in different folders with
			// the same file name save the same Name.
			name = Path.GetFileName (url);
			source = null;
		}

		/// <summary>
		/// Gets the image url.
		/// </summary>
		public string Url {
			get { return url; }
		}
		/// <summary>
		/// Gets the image name.
		/// </summary>
		public string Name {
			get { return name; }
		}

		/// <summary>
		/// Gets the image source.
		/// </summary>
		public ImageSource Source {
			get { return _GetSource (); }
		}

		/// <summary>
		/// Gets the redraws of the image.
		/// </summary>
		public IList<MMDStampTo> Redraws {
			get { return redraws; }
		}

		// Gets the image source.
		protected ImageSource _GetSource () {
			if (source != null)
				return source;
			// The image is decoded once on first access and then reused, so a change to the file
			// on disk is not seen until a new redrawer is made.
			using (var fs = File.OpenRead (url)) {
				// OnLoad reads all pixels before the stream is closed, so the frame stays usable
				// after the using block disposes the file.
				var decoder = BitmapDecoder.Create (fs, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
				// The frozen frame can be shared across threads and bindings without being copied.
				decoder.Frames [0].Freeze ();
				source = decoder.Frames [0];
			}
			return source;
		}

		/// <summary>
		/// Saves the state.
		/// </summary>
		/// <param name="xe"></param>
		public void Save (XElement xe) {
			xe.SetV ("Name", Name);
			foreach (var redraw in Redraws) {
				redraw.Save (xe.AddC ("Redraw"));
			}
		}
		/// <summary>
		/// Loads the state.
		/// </summary>
		/// <param name="xe"></param>
		public void Load (XElement xe) {
			// Existing redraws are dropped first, so loading twice gives the saved set, not a
			// doubled one.
			redraws.Clear ();
			foreach (var xeredraw in xe.Elements ()) {
				// Only "Redraw" children become stamps; any other child element is skipped.
				if (xeredraw.Name.LocalName == "Redraw") {
					var redraw = new MMDStampTo (this, xeredraw);
					redraws.Add (redraw);
				}
			}
		}
	}
}
