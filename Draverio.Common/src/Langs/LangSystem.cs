/*
 * Builds a table of localized strings from embedded text resources and applies the chosen language
 * to the thread and resource culture. Load parses each resource into LangTree entries and uses the
 * shared LangViewer's Enter and Leave to track nesting, so every entry is keyed by a dotted path
 * such as "menu.file.open". Each tree points into the flat texts list by a start index and a
 * count. Lookups through the indexer go through the same viewer and prefix its current path, so
 * Home, Enter and Leave change what a path resolves to.
 */
namespace Draverio.Common.Langs {

	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Reflection;
	using System.Text;
	using System.Threading;
	using Draverio.Common.Files.CSVs;

	public class LangSystem {
		/// <summary>
		/// Cursor over the parent's path map. It holds a prefix that is empty or ends in a dot, and
		/// resolves relative paths against it.
		/// </summary>
		public class LangViewer : System.IDisposable {
			private LangSystem parent;
			private string currentpath;
			

			/// <summary>
			/// Binds to the application-wide LangSystem in App.LS, starting at the root path.
			/// </summary>
			public LangViewer() : this(App.LS, string.Empty) {
				
			}

			public LangViewer(LangSystem _parent, string _currentpath) {
				this.parent = _parent;
				this.currentpath = _currentpath;
			}

			/// <summary>
			/// After this the lookup in the indexer is skipped, so every path gives a LangText
			/// built from null.
			/// </summary>
			public void Dispose() {
				this.parent = null;
				this.currentpath = null;
			}

			public LangSystem Parent {
				get { return this.parent; }
			}
			public string CurrentPath {
				get { return this.currentpath; }
			}

			/// <summary>
			/// Resolves the path relative to the current prefix: with prefix "menu." and path
			/// "open", the key looked up is "menu.open". An unregistered key, or a missing parent
			/// map, gives a LangText built from null. Only a null path returns null itself.
			/// </summary>
			public LangText this[string path] {
				get {
					if (path == null) {
						return null;
					}

					LangTree ltree = null;

					this.parent?.treeofpaths?.TryGetValue(this.currentpath + path, out ltree);
					
					return new LangText(ltree);
				}
			}

			public void Home() {
				this.currentpath = string.Empty;
			}
			/// <summary>
			/// Appends the segment and a dot, so Enter("menu") from the root gives "menu." and a
			/// further Enter("file") gives "menu.file.". A null segment is ignored.
			/// </summary>
			public void Enter(string sub) {
				if (sub == null) {
					return;
				}

				this.currentpath = string.Format("{0}{1}.", this.currentpath, sub);
			}
			public void Leave() {
				if (this.currentpath.Length < 2) {
					return;
				}

				// The search starts before the trailing dot, so "menu.file." becomes "menu." and
				// "menu." becomes the root path. A path shorter than two characters has no segment
				// to remove.
				int index = this.currentpath.LastIndexOf('.', this.currentpath.Length - 2);

				if (index >= 0) {
					this.currentpath = this.currentpath.Substring(0, index + 1);
				} else {
					this.currentpath = string.Empty;
				}
			}

		}

		/// <summary>
		/// Minimum number of texts stored per entry, one slot for each language index below.
		/// </summary>
		public const int LANGUAGE_COUNT = 4;

		public const int ENGLISH = 0;
		public const int CHINESE = 1;
		public const int RUSSIAN = 2;
		public const int TURKEY = 3;

		private bool backwork;
		private int lang;
		/// <summary>
		/// Flat store of every entry's texts in load order. Trees index into it, and nothing is
		/// removed from it.
		/// </summary>
		private List<string> texts;
		private List<LangTree> trees;
		/// <summary>
		/// Maps a path to its tree. The first entry loaded for a path wins; later duplicates are
		/// kept in trees but can't be reached here.
		/// </summary>
		private Dictionary<string, LangTree> treeofpaths;
		/// <summary>
		/// Single cursor shared by Load, the navigation methods and the indexer.
		/// </summary>
		private LangViewer viewer;

		/// <summary>
		/// Picks the starting language from App.StartupLanguage and falls back to Chinese when it
		/// matches none of the three names checked. With _backwork set, no resources are loaded and
		/// the table stays empty.
		/// </summary>
		public LangSystem(bool _backwork) {
			this.backwork = _backwork;
			this.lang = LangSystem.CHINESE;
			this.trees = new List<LangTree>();
			this.texts = new List<string>();
			this.treeofpaths = new Dictionary<string, LangTree>();
			this.viewer = new LangViewer(this, string.Empty);

			if (App.StartupLanguage.Equals("English")) {
				this.lang = ENGLISH;
			}

			if (App.StartupLanguage.Equals("Russian")) {
				this.lang = RUSSIAN;
			}

			if (App.StartupLanguage.Equals("Turkey")) {
				this.lang = TURKEY;
			}

			if (!this.backwork) {
				this.LoadFromAssembly();
			}

			// Goes through the setter so the culture change and the notifications happen even when
			// the language is unchanged.
			this.Lang = this.lang;
		}

		public bool BackWork {
			get { return this.backwork; }
		}
		public int Lang {
			get { return this.lang; }
			set { this._SetLang(value); }
		}
		public List<string> Texts {
			get { return this.texts; }
		}
		public string CurrentPath {
			get { return this.viewer.CurrentPath; }
		}

		public LangText this[string path] {
			get { return this.viewer[path]; }
		}

		/// <summary>
		/// Maps a language index to a culture name and a startup language name. An index outside
		/// the four cases keeps "en" and "English", while lang still holds the raw value. The name
		/// is written back to App.StartupLanguage, the culture is set on Properties.Resources and
		/// on the thread, and then dependents are told to refresh.
		/// </summary>
		protected void _SetLang(int value) {
			string langkeys = "en";
			string langvalues = "English";
			
			this.lang = value;

			switch (this.lang) {
				case LangSystem.ENGLISH:
					langkeys = "en";
					langvalues = "English";
					break;
				case LangSystem.CHINESE:
					langkeys = "zh-CN";
					langvalues = "Chinese";
					break;
				case LangSystem.RUSSIAN:
					langkeys = "en-AU";
					langvalues = "Russian";
					break;
				case LangSystem.TURKEY:
					langkeys = "en-BZ";
					langvalues = "Turkey";
					break;
			}

			App.StartupLanguage = langvalues;

			// Both variables hold the calling thread, so only the thread that sets Lang gets the
			// new culture.
			Thread currentThread = Thread.CurrentThread;
			Thread currentUIThread = Thread.CurrentThread;

			CultureInfo currentUICulture = Properties.Resources.Culture = new CultureInfo(langkeys);
			CultureInfo currentCulture = currentUICulture;

			currentUIThread.CurrentUICulture = currentUICulture;
			currentThread.CurrentCulture = currentCulture;

			// Notifications run after the culture is set, so listeners read the new one. The
			// App.MC and App.MW calls are skipped when any link in their chains is null.
			App.MC?.Exts?.Current?.NoticeAppCultureInfo(Properties.Resources.Culture);

			ResourceExtension.IvLang();

			App.MW?.IvLangChanged();
		}
		
		public void Home() {
			this.viewer?.Home();
		}
		public void Enter(string sub) {
			this.viewer?.Enter(sub);
		}
		public void Leave() {
			this.viewer?.Leave();
		}

		/// <summary>
		/// Parses one resource text. An entry has the form "(name, key, text, key, text, ...)":
		/// fields split on commas, are trimmed, and after the name alternate between a key and a
		/// text, with only the texts stored. A "{" right after an entry opens its children and "}"
		/// closes them, so "(menu,e,Menu){(open,e,Open)}" registers "menu" and "menu.open".
		/// Characters outside an entry are collected but thrown away at the next "(" or brace.
		/// </summary>
		public void Load(string s) {
			StringBuilder sb = new StringBuilder();

			List<LangTree> lastTrees = new List<LangTree>();

			LangTree lastTree = null;
			LangTree curtree = null;

			// Holds '(' while inside an entry and '{' otherwise. Braces nest only in '{' mode, and
			// ',' or ')' split fields only in '(' mode.
			char mode = '{';
			int count = 0;

			string name = string.Empty;
			string key = string.Empty;
			string text = string.Empty;

			this.Home();

			for (int i = 0; i < s.Length; i++) {
				char ch = s[i];
				switch (ch) {
					// A new "(" restarts the entry even inside another one, discarding what was
					// collected.
					case '(':
						mode = '(';

						sb.Clear();
						count = 0;

						break;
					case ',':
					case ')':

						if (mode != '(') {
							sb.Append(s[i]);
							break;
						}

						// count is the number of fields already closed: 0 is the name, odd counts
						// are keys, and even nonzero counts are texts.
						if (count == 0) {
							name = sb.ToString().Trim();
							sb.Clear();
						} else if ((count & 1) != 0) {
							key = sb.ToString().Trim();
							sb.Clear();
						} else {
							text = sb.ToString().Trim();
							this.texts.Add(text);
							sb.Clear();
						}

						count++;

						if (s[i] != ')') {
							break;
						}

						{
							// The path uses the prefix from the enclosing Enter calls, so nesting
							// decides the key.
							string path = string.Format("{0}{1}", this.CurrentPath, name);
							
							curtree = new LangTree(this);
							curtree.Parent = lastTree;
							curtree.Name = name;
							// count includes the name, so count / 2 is the number of key-text
							// pairs. For "(open,e,Open,c,Open2)", count ends at 5 after two texts
							// were added, so TextIndex is texts.Count - 2, the first of them.
							curtree.TextIndex = this.texts.Count() - count / 2;
							curtree.TextCount = count / 2;

							// Each entry holds at least LANGUAGE_COUNT slots. In the example,
							// TextCount becomes 4 and the loop below appends two copies of
							// "Open2", so every language index in range has a value.
							if (curtree.TextCount < LangSystem.LANGUAGE_COUNT) {
								curtree.TextCount = LangSystem.LANGUAGE_COUNT;
							}

							while (this.texts.Count() < curtree.TextIndex + curtree.TextCount) {
								this.texts.Add(this.texts.LastOrDefault());
							}

							this.trees.Add(curtree);

							// A duplicate path keeps the first tree registered for it.
							if (!this.treeofpaths.ContainsKey(path)) {
								this.treeofpaths.Add(path, curtree);
							}
						}

						mode = '{';

						break;
					case '{':
						// A brace opens children only right after a completed entry. "}" clears
						// curtree, so a "{" after a closing brace, or inside an entry, is kept as
						// text.
						if (mode != '{' || curtree == null) {
							sb.Append(s[i]);
							break;
						}

						// The enclosing parent is pushed so that "}" can restore it.
						if (lastTree != null) {
							lastTrees.Add(lastTree);
						}
						lastTree = curtree;

						this.Enter(lastTree.Name);
						
						sb.Clear();
						break;
					case '}':
						// An unmatched "}" at the top level is kept as text.
						if (mode != '{' || lastTree == null) {
							sb.Append(s[i]);
							break;
						}
						
						curtree = null;
						this.Leave();

						// Restores the enclosing parent, or null at the top level.
						lastTree = lastTrees.LastOrDefault();
						if (lastTree != null) {
							lastTrees.RemoveAt(lastTrees.Count() - 1);
						}

						sb.Clear();
						break;
					// Escape: the next character is appended whatever it is, and a trailing "&" is
					// dropped.
					case '&':
						i = i + 1;
						if (i >= s.Length) {
							break;
						}

						sb.Append(s[i]);
						break;
					case '\'':
					case '*':
					case '+':
					default:
						sb.Append(s[i]);
						break;
				}
			}
		}
		/// <summary>
		/// Loads the embedded resources in a fixed order. Because a path keeps its first entry, an
		/// earlier file wins over a later one with the same path. A missing resource gives a null
		/// stream, and the StreamReader constructor rejects it with an exception.
		/// </summary>
		public void LoadFromAssembly() {
			Assembly thisAsm = Assembly.GetExecutingAssembly();

			System.IO.Stream liststmdefault = thisAsm.GetManifestResourceStream(@"Draverio.Common.Properties.langs_default.txt");
			System.IO.Stream liststmlad = thisAsm.GetManifestResourceStream(@"Draverio.Common.Properties.langs_lad.txt");
			System.IO.Stream liststmdialog = thisAsm.GetManifestResourceStream(@"Draverio.Common.Properties.langs_dialog.txt");
			System.IO.Stream liststmerror = thisAsm.GetManifestResourceStream(@"Draverio.Common.Properties.langs_error.txt");
			System.IO.Stream liststmfont = thisAsm.GetManifestResourceStream(@"Draverio.Common.Properties.langs_font.txt");
			System.IO.Stream liststmcolor = thisAsm.GetManifestResourceStream(@"Draverio.Common.Properties.langs_color.txt");
			System.IO.Stream liststmdemotree = thisAsm.GetManifestResourceStream(@"Draverio.Common.Properties.langs_demotree.txt");
			System.IO.Stream liststmwizard = thisAsm.GetManifestResourceStream(@"Draverio.Common.Properties.langs_wizard.txt");
			System.IO.Stream liststmversion = thisAsm.GetManifestResourceStream(@"Draverio.Common.Properties.langs_version.txt");
			System.IO.Stream liststmgxworks3 = thisAsm.GetManifestResourceStream(@"Draverio.Common.Properties.langs_gxworks3.txt");
			System.IO.Stream liststmcad = thisAsm.GetManifestResourceStream(@"Draverio.Common.Properties.langs_cad.txt");
			System.IO.Stream liststmudv = thisAsm.GetManifestResourceStream(@"Draverio.Common.Properties.langs_udv.txt");
			System.IO.Stream liststmcreators = thisAsm.GetManifestResourceStream(@"Draverio.Common.Properties.langs_creators.txt");
			System.IO.Stream liststmmc = thisAsm.GetManifestResourceStream(@"Draverio.Common.Properties.langs_mc.txt");

			using (System.IO.StreamReader sr = new System.IO.StreamReader(liststmdefault)) {
				this.Load(sr.ReadToEnd());
			}
			using (System.IO.StreamReader sr = new System.IO.StreamReader(liststmlad)) {
				this.Load(sr.ReadToEnd());
			}
			using (System.IO.StreamReader sr = new System.IO.StreamReader(liststmdialog)) {
				this.Load(sr.ReadToEnd());
			}
			using (System.IO.StreamReader sr = new System.IO.StreamReader(liststmerror)) {
				this.Load(sr.ReadToEnd());
			}
			using (System.IO.StreamReader sr = new System.IO.StreamReader(liststmfont)) {
				this.Load(sr.ReadToEnd());
			}
			using (System.IO.StreamReader sr = new System.IO.StreamReader(liststmcolor)) {
				this.Load(sr.ReadToEnd());
			}
			using (System.IO.StreamReader sr = new System.IO.StreamReader(liststmdemotree)) {
				this.Load(sr.ReadToEnd());
			}
			using (System.IO.StreamReader sr = new System.IO.StreamReader(liststmwizard)) {
				this.Load(sr.ReadToEnd());
			}
			using (System.IO.StreamReader sr = new System.IO.StreamReader(liststmversion)) {
				this.Load(sr.ReadToEnd());
			}
			using (System.IO.StreamReader sr = new System.IO.StreamReader(liststmgxworks3)) {
				this.Load(sr.ReadToEnd());
			}
			using (System.IO.StreamReader sr = new System.IO.StreamReader(liststmcad)) {
				this.Load(sr.ReadToEnd());
			}
			using (System.IO.StreamReader sr = new System.IO.StreamReader(liststmudv)) {
				this.Load(sr.ReadToEnd());
			}
			using (System.IO.StreamReader sr = new System.IO.StreamReader(liststmcreators)) {
				this.Load(sr.ReadToEnd());
			}
			using (System.IO.StreamReader sr = new System.IO.StreamReader(liststmmc)) {
				this.Load(sr.ReadToEnd());
			}

			// Load moves the shared viewer while parsing, so it is reset to the root before any
			// lookups.
			this.Home();
		}

		/// <summary>
		/// Writes one record per registered path, sorted by path: the path, the entry's first
		/// stored text, and a single space.
		/// </summary>
		public void ExportCsv(string csvfile) {
			List<KeyValuePair<string, LangTree>> kvps = this.treeofpaths.ToList();

			// string.CompareTo compares using the current culture, so the order follows the
			// culture set by Lang.
			kvps.Sort((_kvp0, _kvp1) => {
				return _kvp0.Key.CompareTo(_kvp1.Key);
			});

			CSVData csv = new CSVData();

			csv.Resize(3, kvps.Count);

			for (int i = 0; i < kvps.Count; i++) {
				csv[0, i] = kvps[i].Key;
				// TextIndex is the start of the entry's texts, which is the first text in its
				// definition.
				csv[1, i] = this.Texts[kvps[i].Value.TextIndex];
				csv[2, i] = " ";
			}

			CSVWriter csvw = new CSVWriter(csvfile, csv);

			csvw.WriteToEnd();
		}

	}

}
