using System;
using System.Collections.Generic;

using System.Drawing;


namespace IxvaTro.DomainViewModel
{
    /// <summary>
    /// This component defines a menu item that can be bound with an event method.
    /// </summary>
    public class MenuHandler
    {
        /// <summary>
        /// Delegate declaration.
        /// </summary>
        /// <param name="sender">The object the invokes the event, in this case a MenuItem.</param>
        /// <param name="e">The event arguments.</param>
        public delegate void MenuClick(object sender, EventArgs e);
        /// <summary>
        /// The menu display string.
        /// </summary>
        private string menuOption;
        /// <summary>
        /// The event to bind to the menu event.
        /// </summary>
        private MenuClick menuCallBack;
        /// <summary>
        /// The menu option enabled indicator.
        /// </summary>
        private bool enableMenuItem = true;
        /// <summary>
        /// An image used to display an icon on the image.
        /// </summary>
        private Image menuImage;
        /// <summary>
        /// An collection of SubMenuHandlers.
        /// </summary>
        private IList<MenuHandler> subMenus = new List<MenuHandler>();
        /// <summary>
        /// Gets or sets the SubMenus collection.
        /// </summary>
        protected IList<MenuHandler> SubMenus
        {
            // Replacing the list with null makes AddSubMenu and GetSubMenus throw.
            get { return subMenus; }
            set { subMenus = value; }
        }
        public void AddSubMenu(MenuHandler aSubMenuHandler)
        {
            SubMenus.Add(aSubMenuHandler);
        }
        /// <summary>
        /// Returns a new array in list order. Changing the array leaves the list alone, though the
        /// handlers in it are the same objects. An empty list gives a zero-length array.
        /// </summary>
        public MenuHandler[] GetSubMenus()
        {
            MenuHandler[] menus = new MenuHandler[SubMenus.Count];
            int count = 0;
            foreach (MenuHandler handler in SubMenus)
            {
                menus[count++] = handler;
            }
            return menus;
        }
        /// <summary>
        /// Gets or sets the EnableMenuItem property.
        /// </summary>
        public bool EnableMenuItem
        {
            // Defaults to true, so a new item is enabled unless switched off.
            get { return enableMenuItem; }
            set { enableMenuItem = value; }
        }
        /// <summary>
        /// Gets or sets the MenuCallBack property.
        /// </summary>
        public MenuClick MenuCallBack
        {
            get { return menuCallBack; }
            set { menuCallBack = value; }
        }
        /// <summary>
        /// Gets or sets the MenuOption property.
        /// </summary>
        public string MenuOption
        {
            get { return menuOption; }
            set { menuOption = value; }
        }
        /// <summary>
        /// Gets or sets the MenuImage property.
        /// </summary>
        public Image MenuImage
        {
            get { return menuImage; }
            set { menuImage = value; }
        }
        /// <summary>
        /// Instantiates an instance of MenuHandler.
        /// </summary>
        /// <param name="aMenuOption">The display string.</param>
        /// <param name="aMenuCallBack">The callback for the event.</param>
        public MenuHandler(string aMenuOption, MenuClick aMenuCallBack)
        {
            // Only the text and the callback are set here; the item stays enabled and has no image
            // or sub-menu until one is added.
            this.MenuOption = aMenuOption;
            this.MenuCallBack = aMenuCallBack;
        }
    }
}
