/*
 * Declares a named store of text templates. IUDVTextResources holds IUDVTextResourceItem entries,
 * each with a back reference to its Parent. Entries are looked up by name, added by name with a
 * template, and removed by name or by item. The store is read and written by Load and Save on an
 * XElement root.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Xml.Linq;

namespace Draverio.Common.UDVs.Objects
{
	public interface IUDVTextResourceItem : IDisposable, INotifyPropertyChanged
	{
		IUDVTextResources Parent { get; }
		string Name { get; set; }
		IUDVTextItem Template { get; set; }
	}
	public interface IUDVTextResources : INotifyPropertyChanged
	{
		IEnumerable<IUDVTextResourceItem> Items { get; }
		IUDVTextResourceItem GetItem(string name);
		void AddItem(string name, IUDVTextItem item);
		void RemoveItem(string name);
		void RemoveItem(IUDVTextResourceItem item);
		void Clear();
		void Load(XElement xroot);
		void Save(XElement xroot);
	}
}
