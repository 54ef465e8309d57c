using System;
using System.IO;
using System.IO.Compression;

namespace Draverio.Translators.Delta.ISPs
{
	/// <summary>
	/// Reads a ladder project file: a zip archive whose first entry (or a plain file) holds the
	/// element text, one element a line, NAME=VALUE or NAME; a line NAME_START opens a block that
	/// the line NAME_END closes.
	/// </summary>
	public class DeltaTranslator : IDisposable
	{
		private string filename;

		public DeltaTranslator(string _filename)
		{
			filename = _filename;
		}

		public string FileName { get { return filename; } }

		public void Dispose()
		{
			filename = null;
		}

		/// <exception cref="IOException">文件无法读取时发生。</exception>
		public DeltaProject Translate()
		{
			string text;
			using (var stream = File.OpenRead(filename))
			{
				if (stream.ReadByte() == 'P' && stream.ReadByte() == 'K')
				{
					stream.Position = 0;
					using (var zip = new ZipArchive(stream, ZipArchiveMode.Read))
					using (var reader = new StreamReader(zip.Entries[0].Open()))
						text = reader.ReadToEnd();
				}
				else
				{
					stream.Position = 0;
					using (var reader = new StreamReader(stream))
						text = reader.ReadToEnd();
				}
			}
			DeltaProject project = new DeltaProject();
			project.Load(Parse(text));
			return project;
		}

		/// <summary>
		/// Builds the element tree of the text under a root element. An _END line with no open
		/// block is ignored.
		/// </summary>
		public static DeltaDMLElement Parse(string text)
		{
			DeltaDMLElement root = new DeltaDMLElement { Name = string.Empty };
			DeltaDMLElement current = root;
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.Trim();
				if (line.Length == 0)
					continue;
				int eq = line.IndexOf('=');
				string name = eq < 0 ? line : line.Substring(0, eq).Trim();
				if (name.EndsWith("_END") && current.Parent != null && current.Name == name.Substring(0, name.Length - 4) + "_START")
				{
					current = current.Parent;
					continue;
				}
				int us = name.LastIndexOf('_');
				DeltaDMLElement e = new DeltaDMLElement
				{
					Name = name,
					LastName = us < 0 ? string.Empty : name.Substring(us + 1),
					FirstChar = line[0],
					Value = eq < 0 ? string.Empty : line.Substring(eq + 1).Trim(),
					Parent = current,
				};
				current.Items.Add(e);
				if (name.EndsWith("_START"))
					current = e;
			}
			return root;
		}
	}
}
