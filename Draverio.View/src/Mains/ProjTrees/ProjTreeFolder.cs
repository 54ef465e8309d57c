/*
 * Holds the data behind a folder node of the project tree: its display name, password flag and MD5
 * password, plus the tree item that owns it. Each setter stores its value and then raises
 * PropertyChanged with the property's name, so bindings update. Clone and Load both copy the
 * password settings, and Clone also copies the name.
 */
#region Using

using System;
using System.ComponentModel;
using System.Linq;

using Draverio.Core;
using Draverio.Core.Programs;
using Draverio.Core.Programs.Ladders;
using Draverio.Common.Collection;
using Draverio.Common.Mains.ProjTrees;

#endregion //Using

namespace Draverio.View.Mains.ProjTrees
{
	/// <summary>ツリーのフォルダデータ</summary>
	public class ProjTreeFolder : IProjTreeFolder
	{
		#region Property

		private ProjTreeItem parent;
		/// <summary>親ツリーアイテム</summary>
		public ProjTreeItem Parent { get { return this.parent; } }
		IProjTreeItem IProjTreeFolder.Parent { get { return this.Parent; } }
		
		private string name;
		/// <summary>表示文字列</summary>
		public string Name { get { return this.name; } set { this._SetName(value); } }
		private bool usepassword;
		public bool UsePassword { get { return this.usepassword; } set { this._SetUsePassword(value); } }
		private MD5String md5password;
		public MD5String MD5Password { get { return this.md5password; } set { this._SetMD5Password(value); } }
		/// <summary>
		/// The owning item's root folder cannot be renamed; any other folder can.
		/// </summary>
		public bool CanRename { get { if(this.parent.IsRootFolder) return false; else return true; } }
		private bool isasserted;
		public bool IsAsserted { get { return this.isasserted; } set { this.isasserted = value; } }

		#endregion //Property

		#region Contructor

		/// <summary>コンストラクタ</summary>
		/// <param name="_parent">親ツリーアイテム</param>
		/// <param name="_name">表示文字列</param>
		public ProjTreeFolder(ProjTreeItem _parent, string _name)
		{
			this.parent = _parent;
			this.name = _name;
			this.usepassword = false;
			// A new folder starts with no password and an empty MD5String.
			this.md5password = new MD5String();
		}

		#endregion //Constructor

		#region Override

		/// <summary>
		/// Only drops the link to the owning item; PropertyChanged subscribers stay attached.
		/// </summary>
		public void Dispose()
		{
			this.parent = null;
		}

		public override string ToString()
		{
			return this.Name;
		}

		protected void _SetName(string value)
		{
			this.name = value;
			this.IvProp("Name");
		}

		protected void _SetUsePassword(bool value)
		{
			this.usepassword = value;
			this.IvProp("UsePassword");
		}

		protected void _SetMD5Password(MD5String value)
		{
			this.md5password = value;
			this.IvProp("MD5Password");
		}

		#endregion //Override

		#region Method

		/// <summary>
		/// Builds a folder for another parent with this folder's name and password settings. The
		/// setters raise PropertyChanged, but no handler can be attached to the new object yet.
		/// </summary>
		public IProjTreeFolder Clone(IProjTreeItem _parent)
		{
			return new ProjTreeFolder((ProjTreeItem)_parent, this.name)
			{
				UsePassword = this.UsePassword,
				MD5Password = this.MD5Password,
			};
		}

		/// <summary>フォルダデータをロードする</summary>
		/// <param name="that">ロード元</param>
		public void Load(IProjTreeFolder that)
		{
			// Copies the password settings but keeps this folder's own Name, raising
			// PropertyChanged once for each of the two properties.
			this.UsePassword = that.UsePassword;
			this.MD5Password = that.MD5Password;
		}

		/// <summary>
		/// Checks the characters in a fixed order and returns the first match, so for "a#b.c" the
		/// result is '.', not '#'. Null means the name contains none of the three.
		/// </summary>
		public char? GetIllegalChar(string newname)
		{
			if(newname.Contains('.')) return '.';
			if(newname.Contains('#')) return '#';
			if(newname.Contains('*')) return '*';
			return null;
		}

		#endregion //Method

		#region INotifyPropertyChanged

		/// <summary>プロパティが変更されたとき</summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>プロパティの変更を通知する</summary>
		/// <param name="name">プロパティ名</param>
		protected void IvProp(string name)
		{
			// With no subscribers the notification is skipped.
			if(PropertyChanged != null)
				PropertyChanged.Invoke(this, new PropertyChangedEventArgs(name));
		}

		#endregion //INotifyPropertyChanged
	}
}
