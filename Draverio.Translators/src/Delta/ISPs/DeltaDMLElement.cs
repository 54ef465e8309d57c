/*
 * A tree node for parsed DML data: each element holds a name, a value, an optional parent link and
 * an ordered list of child elements, and ToString prints name=value with the child count in
 * brackets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Translators.Delta.ISPs
{
	public class DeltaDMLElement
	{
		public override string ToString()
		{
			return string.Format("{0}={1}[{2}]", Name, Value, Items.Count());
		}

		protected string name;
		protected string lastname;
		protected char firstchar;
		protected string value;
		protected DeltaDMLElement parent;

		protected List<DeltaDMLElement> items = new List<DeltaDMLElement>();

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		/// <summary>
		/// FirstName is only another name for Name, so setting either changes both.
		/// </summary>
		public string FirstName
		{
			get
			{
				return Name;
			}
			set
			{
				Name = value;
			}
		}
		public string LastName
		{
			get
			{
				return lastname;
			}
			set
			{
				lastname = value;
			}
		}
		public char FirstChar
		{
			get
			{
				return firstchar;
			}
			set
			{
				firstchar = value;
			}
		}
		public string Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}
		public DeltaDMLElement Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}
		/// <summary>
		/// Returns the element's own list, so callers add children through it directly; adding a
		/// child here does not set the child's Parent.
		/// </summary>
		public IList<DeltaDMLElement> Items
		{
			get
			{
				return items;
			}
		}
	}
}
