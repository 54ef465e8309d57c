/*
 * One folder node in the redraw tree. It holds the folder's full path, its display name, its child
 * folders and the image redrawers for the files inside it. Save writes the name and nested SubTree
 * and Redrawer elements. Load rebuilds this node's children and redrawers from them, replacing the
 * old ones. A child's path is this node's path combined with the saved Name, so a saved tree can
 * be reloaded under a different root.
 */
#region Using Directives

using System.Collections.Generic;
using System.IO;

using System.Xml.Linq;

#endregion

namespace Draverio.MarkDown.ImageRedraws
{
	public class MMDRedrawTree
	{
		#region ClassInits

		public MMDRedrawTree(string _url)
		{
			url = _url;
			// The name is the last segment of the path; for example, the path a/b/cats gives cats.
			name = Path.GetFileName(url);
		}

		#endregion

		#region Props

		private string url;
		private string name;
		private List<MMDRedrawTree> children = new List<MMDRedrawTree>();
		private List<MMDImageRedrawer> redrawers = new List<MMDImageRedrawer>();

		public string Url { get { return (url); } set { url = value; } }
		public string Name { get { return (name); } set { name = value; } }
		public IList<MMDRedrawTree> Children { get { return (children); } }
		public IList<MMDImageRedrawer> Redrawers { get { return (redrawers); } }

		#endregion

		#region XmlSerial

		public void Save(XElement xe)
		{
			xe.SetV("Name", Name);
			foreach (var subtree in children)
				subtree.Save(xe.AddC("SubTree"));
			foreach (var redrawer in redrawers)
				redrawer.Save(xe.AddC("Redrawer"));
		}
		public void Load(XElement xe)
		{
			this.Name = xe.GetV("Name");
			// Clearing first means that loading twice replaces the contents instead of adding to
			// them. Elements other than SubTree and Redrawer are skipped.
			children.Clear();
			redrawers.Clear();
			foreach (var xsub in xe.Elements())
			{
				var xsnm = xsub.Name.LocalName;
				switch (xsnm)
				{
				case "SubTree":
					{
						var sname = xsub.GetV("Name");
						var st = new MMDRedrawTree(Path.Combine(url, sname));
						st.Load(xsub);
						children.Add(st);
					}
					break;
				case "Redrawer":
					{
						var rname = xsub.GetV("Name");
						var r = new MMDImageRedrawer(Path.Combine(url, rname));
						r.Load(xsub);
						redrawers.Add(r);
					}
					break;
				}
			}
		}

		#endregion
	}
}
