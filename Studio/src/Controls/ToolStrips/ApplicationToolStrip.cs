/*
 * Builds the main window's tool strip of seven image-only buttons split by two separators. Each
 * button publishes its subject like the menu items, and every subject here is also one the menu
 * publishes, so a button and its menu item reach the same subscriber.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Controls.ImageLists;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;

namespace Studio.Controls.ToolStrips
{
    /// <summary>
    /// The main window's tool strip: buttons with ToolbarImageList pictures for the main commands,
    /// each publishing its subject.
    /// </summary>
    public class ApplicationToolStrip : ToolStrip
    {
        public ApplicationToolStrip(IContainer container)
        {
            // Registers the strip with the container so it is disposed along with it.
            container.Add(this);
            // Set before the buttons are added so their ImageIndex values resolve to
            // ToolbarImageList pictures.
            ImageList = ToolbarImageList.GetImageList();
            Items.AddRange(new ToolStripItem[] {
                CreateButton("New Project", ToolbarImageList.NEWPROJECT, EventSubjectNames.LaunchNewProjectWizard),
                CreateButton("Open Project", ToolbarImageList.OPEN, EventSubjectNames.LaunchProjectOpenSubject),
                CreateButton("Save", ToolbarImageList.SAVE, EventSubjectNames.MainFormSaveClicked),
                new ToolStripSeparator(),
                CreateButton("New Mapping", ToolbarImageList.CREATEMAPPING, EventSubjectNames.CreateNewMapping),
                new ToolStripSeparator(),
                CreateButton("Check Query", ToolbarImageList.CHECK, EventSubjectNames.MainFormCheckQueryClicked),
                CreateButton("Execute Query", ToolbarImageList.EXECUTEQUERY, EventSubjectNames.ExecuteQueryClicked),
                CreateButton("Cancel Query", ToolbarImageList.CANCEL, EventSubjectNames.CancelQueryClicked) });
        }

        private static ToolStripButton CreateButton(string toolTip, int imageIndex, string subject)
        {
            ToolStripButton button = new ToolStripButton();
            // Image style keeps the text hidden, so the command's name reaches the user only
            // through the tool tip.
            button.DisplayStyle = ToolStripItemDisplayStyle.Image;
            button.ImageIndex = imageIndex;
            button.ToolTipText = toolTip;
            // A click publishes a subject-only SystemEvent; buttons carry no shortcut keys, which
            // stay on the menu items.
            button.Click += delegate { PublishSubscribeManager.GetService().Publish(new SystemEvent(subject)); };
            return button;
        }
    }
}
