/*
 * Keeps menu handlers keyed by their menu option string and lets callers look them up, enable or
 * disable them, and fetch their click callbacks. Adding is first-wins: both AddMenuHandler and the
 * indexer setter ignore an option that is already registered, so replacing a handler means
 * removing it first. Lookups through the indexer return null for unknown options, so removing,
 * enabling, disabling or asking for the callback of a missing option does nothing or returns null.
 */
using System.Collections.Generic;
using IxvaTro.DomainViewModel.Interfaces;

namespace IxvaTro.DomainViewModel
{
	[System.Serializable]
	public class MenuItemsViewModel : IMenuItemsViewModel
	{
		protected IDictionary<string, MenuHandler> MenuHandlers
		{
			get
			{
				return menuHandlers;
			}
			set
			{
				menuHandlers = value;
			}
		}
		#region Methods

		public void AddMenuHandler(MenuHandler aMenuHandler)
		{
			// An existing entry for the same MenuOption is kept; the new handler is dropped
			// without error.
			if (!MenuHandlers.ContainsKey(aMenuHandler.MenuOption))
				MenuHandlers[aMenuHandler.MenuOption] = aMenuHandler;

		}

		public void RemoveMenuHandler(string anOption)
		{
			MenuHandler aMenuHandler = this[anOption];
			if (aMenuHandler != null)
				MenuHandlers.Remove(anOption);
		}

		public string[] GetMenuOptions()
		{
			ICollection<string> keys = MenuHandlers.Keys;
			// Copies the keys into a new array, so callers can change the returned array without
			// touching the dictionary; the order is the dictionary's enumeration order.
			string[] menuHandlersKeys = new string[keys.Count];
			int i = 0;

			foreach (string key in keys)
			{
				menuHandlersKeys[i++] = key;
			}

			return menuHandlersKeys;
		}

		public MenuHandler this[string aMenuOption]
		{
			get
			{
				if (MenuHandlers.ContainsKey(aMenuOption))
					return (MenuHandler)MenuHandlers[aMenuOption];
				else
					return null;
			}

			set
			{
				// Same first-wins rule as AddMenuHandler: assigning to an option that already
				// exists has no effect.
				if (!MenuHandlers.ContainsKey(aMenuOption))
					MenuHandlers[aMenuOption] = value;
			}
		}

		public void EnableMenuHandler(string aMenuOption)
		{
			MenuHandler aMenuHandler = this[aMenuOption];
			if (aMenuHandler != null)
				aMenuHandler.EnableMenuItem = true;
		}

		public void DisableMenuHandler(string anOption)
		{
			MenuHandler aMenuHandler = this[anOption];
			if (aMenuHandler != null)
				aMenuHandler.EnableMenuItem = false;
		}

		public void ClearMenuOptions()
		{
			MenuHandlers.Clear();
		}

		#endregion

		#region Properties

		public MenuHandler.MenuClick MenuClick(string aMenuOption)
		{
			MenuHandler aMenuHandler = this[aMenuOption];

			if (aMenuHandler != null)
				return aMenuHandler.MenuCallBack;
			else
				return null;
		}

		public int Size
		{
			get { return MenuHandlers.Count; }
		}
		#endregion

		#region Internal Members

		private IDictionary<string, MenuHandler> menuHandlers = new Dictionary<string, MenuHandler>();

		#endregion

		/// <summary>
		/// No-op hook that subclasses can override to adjust handlers for a given tree.
		/// </summary>
		public virtual void PreprocessMenuHandlers(ITreeViewModel treeViewModel)
		{
			
		}
	}
}
