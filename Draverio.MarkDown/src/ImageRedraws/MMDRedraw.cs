/*
 * Builds a tree of folders and image files (.png, .bmp and .jpg, in any letter case) under a root
 * folder. It either walks the disk from scratch or loads a saved XML tree and adds whatever the
 * disk now holds that the XML lacks. Two static dictionaries keyed by full path stop a folder or
 * file from being added twice. They are cleared before and after each build, and all callers share
 * them. The tree can be saved back to XML. Its redrawers that have redraws can be gathered in
 * order and passed to a background loop that reports progress.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using System.Windows.Controls;

using System.Linq;

using System.IO;
using System.Xml;
using System.Xml.Linq;

#endregion

namespace Draverio.MarkDown.ImageRedraws
{
	public class MMDRedraw
	{
		#region Static

		private static Dictionary<string, MMDRedrawTree> ExistedTrees = new Dictionary<string, MMDRedrawTree>();
		private static Dictionary<string, MMDImageRedrawer> ExistedDrawers = new Dictionary<string, MMDImageRedrawer>();

		public static MMDRedraw Create(string urlroot)
		{
			var ret = new MMDRedraw() { root = new MMDRedrawTree(urlroot) };
			// Clearing before the walk makes sure paths left over from an earlier build do not
			// stop folders or files from being added.
			ExistedTrees.Clear();
			ExistedDrawers.Clear();
			Expand(ret.root);
			ExistedTrees.Clear();
			ExistedDrawers.Clear();
			return (ret);
		}
		/// <summary>
		/// Each RootTree child of the document's root element reloads the same root node, because
		/// Load clears the node first. If there are several, only the last one is kept.
		/// </summary>
		public static MMDRedraw LoadXml(string urlroot, string filename)
		{
			var ret = new MMDRedraw();
			XDocument xdoc;
			using (var xreader = XmlReader.Create(filename, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
				xdoc = XDocument.Load(xreader);
			var xroot = xdoc.Root;
			ret.root = new MMDRedrawTree(urlroot);
			foreach (var xe in xroot.Elements())
			{
				if (xe.Name.LocalName == "RootTree")
				{
					ret.root.Load(xe);
				}
			}
			ExistedTrees.Clear();
			ExistedDrawers.Clear();
			// Registering the loaded nodes first lets Expand reuse them instead of adding
			// duplicates. The path keys are compared exactly and case-sensitively, so a saved path
			// spelled differently from the disk path counts as new.
			LogInExisted(ret.root);
			Expand(ret.root);
			ExistedTrees.Clear();
			ExistedDrawers.Clear();
			return (ret);
		}
		public static void LogInExisted(MMDRedrawTree tree)
		{
			if (!ExistedTrees.ContainsKey(tree.Url))
				ExistedTrees.Add(tree.Url, tree);
			foreach (var subtree in tree.Children)
				LogInExisted(subtree);
			foreach (var redrawer in tree.Redrawers)
				if (!ExistedDrawers.ContainsKey(redrawer.Url))
					ExistedDrawers.Add(redrawer.Url, redrawer);
		}

		/// <summary>
		/// Recurses into every subfolder, including ones already in the tree, so new content deep
		/// inside a known folder is still found. Folders and files that are gone from disk stay in
		/// the tree.
		/// </summary>
		public static void Expand(MMDRedrawTree tree)
		{
			var dirs = Directory.GetDirectories(tree.Url);
			foreach (var dir in dirs)
			{
				MMDRedrawTree subtree = null;
				if (!ExistedTrees.TryGetValue(dir, out subtree))
				{
					subtree = new MMDRedrawTree(dir);
					ExistedTrees.Add(dir, subtree);
					tree.Children.Add(subtree);
				}
				Expand(subtree);
			}
			var files = Directory.GetFiles(tree.Url);
			foreach (var file in files)
			{
				if (file.EndsWith(".png", StringComparison.CurrentCultureIgnoreCase) ||
					file.EndsWith(".bmp", StringComparison.CurrentCultureIgnoreCase) ||
					file.EndsWith(".jpg", StringComparison.CurrentCultureIgnoreCase))
				{
					MMDImageRedrawer redrawer = null;
					if (!ExistedDrawers.ContainsKey(file))
					{
						redrawer = new MMDImageRedrawer(file);
						tree.Redrawers.Add(redrawer);
						ExistedDrawers.Add(file, redrawer);
					}
				}
			}
		}

		/// <summary>
		/// Depth-first: a node's own redrawers come before those of its children. Only redrawers
		/// with at least one redraw are collected.
		/// </summary>
		public static void RedrawGather(MMDRedrawTree tree, IList<MMDImageRedrawer> redrawers)
		{
			foreach (var redrawer in tree.Redrawers)
				if (redrawer.Redraws.Count() > 0)
					redrawers.Add(redrawer);
			foreach (var subtree in tree.Children)
				RedrawGather(subtree, redrawers);
		}

		#endregion

		#region Props

		private MMDRedrawTree root;

		public MMDRedrawTree Root { get { return (root); } }

		#endregion

		#region Save/Load Saving/Loading

		public void SaveXml(string filename)
		{
			var xdoc = new XDocument();
			var xroot = new XElement("Root");
			// Writes the Root and RootTree structure that LoadXml reads back.
			var xtree = xroot.AddC("RootTree");
			root?.Save(xtree);
			xdoc.Add(xroot);
			xdoc.Save(filename);
		}

		#endregion

		#region Redraw

		// Gather all existed redrawers
		public void RedrawPrepare(IList<MMDImageRedrawer> redrawers)
		{
			RedrawGather(root, redrawers);
		}

		// Async redrawing
		public void RedrawAsync(IList<MMDImageRedrawer> redrawers, Action<int> proc_report)
		{
			// Starts the loop on a task and returns without waiting. The callback receives each
			// index from 0 to Count-1 on the task's thread, not the caller's.
			Task.Factory.StartNew(() =>
			{
				for (int i = 0; i < redrawers.Count(); i++)
				{
					var r = redrawers[i];
					if (proc_report != null)
						proc_report(i);
				}
			});
		}

		#endregion
	}
}
