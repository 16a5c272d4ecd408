/*
 * Declares a collection of menu handlers that are looked up by option string through the indexer,
 * then enabled, disabled, removed or clicked by that string, and preprocessed against a tree view
 * model.
 */
namespace IxvaTro.DomainViewModel.Interfaces
{
	public interface IMenuItemsViewModel
	{
        void AddMenuHandler(MenuHandler aMenuHandler);
        void RemoveMenuHandler(string anOption);
        string[] GetMenuOptions();
        MenuHandler this[string aMenuOption] { get; set; }

        MenuHandler.MenuClick MenuClick(string aMenuOption);
        void EnableMenuHandler(string aMenuOption);
        void DisableMenuHandler(string anOption);

        int Size { get; }
        void PreprocessMenuHandlers(ITreeViewModel treeViewModel);
        void ClearMenuOptions();
    }
}
