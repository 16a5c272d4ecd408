using System.Windows.Forms;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.ArgumentNames;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.DomainViewModel.Interfaces;
using Services.DomainViewModel.SystemEvents;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The Properties window: the properties of the item clicked last in any tree, edited
    /// through its view model. It empties when the project is closed or another is set.
    /// </summary>
    public class PropertyViewControl : BaseControl
    {
        private readonly PropertyGrid grid = new PropertyGrid();
        private readonly SystemEvent projectSet = new SystemEvent(EventSubjectNames.ProjectSet);
        private SystemEvent itemClicked;
        private string viewModelClickedSubject;

        public PropertyViewControl()
        {
            grid.Dock = DockStyle.Fill;
            Controls.Add(grid);
            PublishSubscribeManager.GetService().Subscribe(projectSet, delegate { ClearControl(); });
        }

        /// <summary>
        /// The subject of the events that tell which item was clicked; the control listens to
        /// every subject below it (the subject, ".", the kind of item).
        /// </summary>
        public string ViewModelClickedSubject
        {
            get { return viewModelClickedSubject; }
            set
            {
                if (itemClicked != null)
                {
                    PublishSubscribeManager.GetService().UnSubscribe(itemClicked);
                }
                viewModelClickedSubject = value;
                itemClicked = new SystemEvent(value + ".*");
                PublishSubscribeManager.GetService().Subscribe(itemClicked, new EnterpriseEventDelegate.ProcessEnterpriseEvent(ItemClicked));
            }
        }

        /// <summary>
        /// The object shown in the grid.
        /// </summary>
        public object SelectedObject
        {
            get { return grid.SelectedObject; }
        }

        /// <summary>
        /// Shows the view model the click event carries; the grid is refreshed whenever its
        /// presentation changes (a rename in the tree, for one).
        /// </summary>
        public void ItemClicked(SystemEvent anEvent)
        {
            Show(anEvent.GetArgument(Arguments.ViewModelInstance));
        }

        private void Show(object item)
        {
            IViewModel shown = View as IViewModel;
            if (shown != null)
            {
                shown.PresentationModified -= Item_PresentationModified;
            }
            View = item;
            shown = item as IViewModel;
            if (shown != null)
            {
                shown.PresentationModified += Item_PresentationModified;
            }
            grid.SelectedObject = item;
        }

        private void Item_PresentationModified(object sender, PresentationAlteredEvent e)
        {
            grid.Refresh();
        }

        public override void ClearControl()
        {
            Show(null);
            base.ClearControl();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PublishSubscribeManager.GetService().UnSubscribe(projectSet);
                if (itemClicked != null)
                {
                    PublishSubscribeManager.GetService().UnSubscribe(itemClicked);
                }
            }
            base.Dispose(disposing);
        }
    }
}
