/*
 * Keeps a name-to-ICommand registry behind a string indexer. Reading a null or unknown name yields
 * null, and writing adds a new entry or replaces the existing one.
 */
namespace Draverio.Common.Commands {
	using System.Collections.Generic;
	using System.Windows.Input;


	public class CommandSystem {
		
		private Dictionary<string, ICommand> cmds;

		public CommandSystem() {
			this.cmds = new Dictionary<string, ICommand>();
		}

		public ICommand this[string name] {
			get {
				if (name == null) {
					return null;
				}

				ICommand cmd = null;

				this.cmds.TryGetValue(name, out cmd);

				return cmd;
			}
			set {
				// A null name is ignored on write, because Dictionary rejects null keys.
				if (name == null) {
					return;
				}

				if (this.cmds.ContainsKey(name)) {
					this.cmds[name] = value;
					return;
				}

				this.cmds.Add(name, value);
			}
		}

	}
}
