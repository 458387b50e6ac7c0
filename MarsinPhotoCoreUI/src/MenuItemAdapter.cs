/*
 * Wraps a ToolStripItem and keeps a list of child adapters that is copied into its drop-down only
 * when GetToolStripItem is called. Callers fill Items and then ask the top item for its
 * ToolStripItem, which attaches the children recursively. Menu casts the item, so ShortcutKeys and
 * Checked apply only to menu items, not separators.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Mars.inPhoto.Core.UI
{
	public class MenuItemAdapter
	{
		readonly ToolStripItem item;

		public MenuItemAdapter(string text)
			: this(new ToolStripMenuItem(text))
		{
		}

		public MenuItemAdapter(string text, Image image, EventHandler onClick)
			: this(new ToolStripMenuItem(text, image, onClick))
		{
		}

		protected MenuItemAdapter(ToolStripItem item)
		{
			this.item = item;
			Items = new List<MenuItemAdapter>();
		}

		public List<MenuItemAdapter> Items { get; private set; }

		public Keys ShortcutKeys
		{
			get { return Menu.ShortcutKeys; }
			set { Menu.ShortcutKeys = value; }
		}

		public bool Checked
		{
			get { return Menu.Checked; }
			set { Menu.Checked = value; }
		}

		public bool Enabled
		{
			get { return item.Enabled; }
			set { item.Enabled = value; }
		}

		public object Tag
		{
			get { return item.Tag; }
			set { item.Tag = value; }
		}

		ToolStripMenuItem Menu
		{
			get { return (ToolStripMenuItem)item; }
		}

		/// <summary>
		/// Also puts new Items into the menu, where their shortcuts work.
		/// </summary>
		public ToolStripItem GetToolStripItem()
		{
			// A child with no Owner is not yet in a menu, so calling again attaches only children
			// added since the last call.
			foreach (var child in Items)
				if (child.item.Owner == null)
					Menu.DropDownItems.Add(child.GetToolStripItem());
			return item;
		}
	}

	public class MenuItemSeparator : MenuItemAdapter
	{
		public MenuItemSeparator()
			: base(new ToolStripSeparator())
		{
		}
	}
}
