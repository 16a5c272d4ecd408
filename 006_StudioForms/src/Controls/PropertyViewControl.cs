using System.Windows.Forms;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.ArgumentNames;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The Properties window: the properties of the item clicked last in any tree, edited
    /// through its view model. It empties when the project is closed.
    /// </summary>
    public class PropertyViewControl : BaseControl
    {
        private readonly PropertyGrid grid = new PropertyGrid();
        private readonly SystemEvent projectClosed = new SystemEvent(EventSubjectNames.ProjectClosed);
        private SystemEvent itemClicked;
        private string viewModelClickedSubject;

        public PropertyViewControl()
        {
            grid.Dock = DockStyle.Fill;
            Controls.Add(grid);
            PublishSubscribeManager.GetService().Subscribe(projectClosed, delegate { ClearControl(); });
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

        private void ItemClicked(SystemEvent anEvent)
        {
            View = anEvent.GetArgument(Arguments.ViewModelInstance);
            grid.SelectedObject = View;
        }

        public override void ClearControl()
        {
            base.ClearControl();
            grid.SelectedObject = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PublishSubscribeManager.GetService().UnSubscribe(projectClosed);
                if (itemClicked != null)
                {
                    PublishSubscribeManager.GetService().UnSubscribe(itemClicked);
                }
            }
            base.Dispose(disposing);
        }
    }
}
