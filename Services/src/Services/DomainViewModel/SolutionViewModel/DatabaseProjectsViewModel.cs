/*
 * Tree node titled "Database Projects" whose context menu raises "CreateDatabaseProject",
 * "AddExistingDatabaseProject" and "BuildDatabaseProject" events instead of doing the work itself.
 * Each handler attaches the node as "ViewModel.Instance", so subscribers know which node asked.
 */
using System;
using IxvaTro.DomainViewModel;
using Services.DatabaseServices;
using Common;
using System.Windows;
using Services.Interfaces;
using Services.SolutionServices;
using BusinessServices.StorageService;
using EventFramework.IxvaTro;

namespace Services.DomainViewModel.SolutionViewModel
{
    public class DatabaseProjectsViewModel : TreeViewModel
    {
        public DatabaseProjectsViewModel()
            : base()
        {
            Text = "Database Projects";
            ModelType = ViewModelType.DATABASESOLUTIONS;
        }

        /// <summary>
        /// The base menu items are not added here, so this node's menu holds only these entries.
        /// </summary>
        public override void ConstructMenuOptions()
        {
            // The "Add" entry has no click handler; it serves only as the parent of the two
            // submenu items.
            MenuHandler aMenuHandler = new MenuHandler("Add", null);
            aMenuHandler.AddSubMenu(new MenuHandler("Create Database Project...", new MenuHandler.MenuClick(CreateDatabaseProject)));
            aMenuHandler.AddSubMenu(new MenuHandler("Add Existing Database Project...", new MenuHandler.MenuClick(AddExistingDatabaseProject)));
            MenuItems.AddMenuHandler(aMenuHandler);
            MenuItems.AddMenuHandler(new MenuHandler("Build Database Projects", new MenuHandler.MenuClick(BuildDatabaseProject)));
        }

        protected void CreateDatabaseProject(object sender, EventArgs e)
        {
            // The event name must match the name that subscribers register for, or the publish
            // reaches no one.
            EventFramework.IxvaTro.SystemEvents.SystemEvent sEvent = new EventFramework.IxvaTro.SystemEvents.SystemEvent("CreateDatabaseProject");
            sEvent.AddArgument("ViewModel.Instance", this);
            PublishSubscribeManager.GetService().Publish(sEvent);
        }

        protected void AddExistingDatabaseProject(object sender, EventArgs e)
        {
            EventFramework.IxvaTro.SystemEvents.SystemEvent sEvent = new EventFramework.IxvaTro.SystemEvents.SystemEvent("AddExistingDatabaseProject");
            sEvent.AddArgument("ViewModel.Instance", this);
            PublishSubscribeManager.GetService().Publish(sEvent);
        }

        protected void BuildDatabaseProject(object sender, EventArgs e)
        {
            EventFramework.IxvaTro.SystemEvents.SystemEvent sEvent = new EventFramework.IxvaTro.SystemEvents.SystemEvent("BuildDatabaseProject");
            sEvent.AddArgument("ViewModel.Instance", this);
            PublishSubscribeManager.GetService().Publish(sEvent);
        }
    }
}
