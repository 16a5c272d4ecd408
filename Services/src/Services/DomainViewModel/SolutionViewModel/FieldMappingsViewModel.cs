using System;
using System.ComponentModel;
using System.Windows.Forms;

using IxvaTro.DomainViewModel;


using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;

using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;


namespace Services.DomainViewModel.SolutionViewModel
{
    /// <summary>
    /// Child node that lists the field mappings of an entity mapping and opens them in the mapping
    /// editor.
    /// </summary>
    public class FieldMappingsViewModel : TreeViewModel
    {
        private IEntityMapping mapping;

        /// <summary>
        /// Gets/sets the mapping for this node.
        /// </summary>
        [Browsable(false)]
        public IEntityMapping Mapping
        {
            get { return mapping; }
            set { this.mapping = value; }
        }

        /// <summary>
        /// Gets the count of the number of field mappings for the parent.
        /// </summary>
        [Category("Field Mapping Information")]
        [DisplayName("Mapping Count")]
        public Int32 MappingCount { get { return Mapping.GetAllFieldMappings().Length; } }

        /// <summary>
        /// Creates a new instance of the FieldMappings view model class.
        /// </summary>
        /// <param name="aMapping">The entity mapping for the parent.</param>
        public FieldMappingsViewModel(IEntityMapping aMapping)
        {
            // The mapping is not checked here. MappingCount dereferences it whenever it is read.
            Mapping = aMapping;
            Text = "Field Mappings";
            IconIndex = 5;
            SelectedIconIndex = 5;
        }

        /// <summary>
        /// Constructs the menu items for this element.
        /// </summary>
        public override void ConstructMenuOptions()
        {
            MenuItems.AddMenuHandler(new MenuHandler("Edit", EditMapping));
        }

        /// <summary>
        /// Handles the ability to trigger the double click event.
        /// </summary>
        public override void OnDoubleClick()
        {
            base.OnDoubleClick();

            // Double click does the same as the Edit menu item.
            EditMapping(this, new EventArgs());
        }

        /// <summary>
        /// Determines if this object can be renamed.
        /// </summary>
        /// <returns>True or False indicating if rename capability exists.</returns>
        public override bool AllowEdit()
        {
            // Label editing is turned off, so the "Field Mappings" text cannot change.
            return false;
        }

        #region Callback Methods

        /// <summary>
        /// Handles the ability to launch the mapping editor.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void EditMapping(object sender, EventArgs e)
        {
            // The second argument is this view model's type name, identifying where the request
            // came from.
            SystemEvent editMapping = new SystemEvent(
                "MainForm.LaunchMappingEditor", this.GetType().Name);

            editMapping.AddArgument("Mapping", Mapping);
            PublishSubscribeManager.GetService().Publish(editMapping);
        }

        #endregion
    }
}
