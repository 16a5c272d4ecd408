/*
 * The editor is built for one mapping. Its constructor lays out the two field lists, a row of
 * buttons and the field mapping list, fills them from the mapping, and then hooks the mapping's
 * add, remove and clear events along with three project events that can change which fields exist.
 * The Add and Remove buttons act on the mapping, and Auto Map hands the mapping to the
 * MappingProjectManager; no button touches the field mapping list directly. Rows appear and vanish
 * only through the mapping's events, and each row's Tag holds its field mapping. ClearControl
 * removes both kinds of subscription.
 */
using System;
using System.Windows.Forms;
using Common.Utilities;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings.Events;
using IxvaTro.SystemMappings.Exceptions;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using Services;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The mapping editor: the source fields, destination fields and field mappings of one
    /// mapping. A field mapping is added by choosing a source and a destination field and removed
    /// by choosing it; Auto Map pairs the fields by name. Every change goes through the mapping,
    /// and the lists follow the mapping's own events, also for changes made elsewhere.
    /// </summary>
    public class MappingEditorControl : BaseControl
    {
        private readonly IEntityMapping mapping;
        private readonly ListBox sourceFields = new ListBox();
        private readonly ListBox destinationFields = new ListBox();
        private readonly ListView fieldMappings = new ListView();
        /// <summary>
        /// Kept so that ClearControl can pass the same event objects to UnSubscribe.
        /// </summary>
        private readonly SystemEvent[] fieldsChanged;

        public MappingEditorControl(IEntityMapping aMapping)
        {
            mapping = aMapping;
            View = aMapping;

            foreach (ListBox list in new ListBox[] { sourceFields, destinationFields })
            {
                list.Dock = DockStyle.Fill;
                list.IntegralHeight = false;
                list.FormattingEnabled = true;
                // The Format handler makes each list show the text from Describe while the items
                // stay IMappableField objects, so SelectedItem can be cast back; the cast holds
                // because FillFields only adds mappable fields.
                list.Format += delegate(object sender, ListControlConvertEventArgs e) { e.Value = Describe((IMappableField)e.ListItem); };
            }
            fieldMappings.Dock = DockStyle.Fill;
            fieldMappings.View = System.Windows.Forms.View.Details;
            fieldMappings.FullRowSelect = true;
            fieldMappings.HideSelection = false;
            fieldMappings.Columns.Add("Source", 180);
            fieldMappings.Columns.Add("Destination", 180);
            fieldMappings.Columns.Add("Mapping Type", 200);

            Button add = CreateButton("Add Mapping", delegate { AddFieldMapping(); });
            Button remove = CreateButton("Remove Mapping", delegate { RemoveFieldMapping(); });
            Button autoMap = CreateButton("Auto Map", delegate { AutoMap(); });
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Fill;
            buttons.Controls.AddRange(new Control[] { add, remove, autoMap });

            TableLayoutPanel layout = new TableLayoutPanel();
            layout.Dock = DockStyle.Fill;
            layout.ColumnCount = 2;
            // The rows are, from top to bottom: the list captions, the two field lists taking half
            // the spare height, a 36-pixel button row, the caption of the field mapping list, and
            // that list taking the other half. The buttons and the mapping list span both columns.
            layout.RowCount = 5;
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 36));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
            layout.Controls.Add(CreateLabel("Source Fields"), 0, 0);
            layout.Controls.Add(CreateLabel("Destination Fields"), 1, 0);
            layout.Controls.Add(sourceFields, 0, 1);
            layout.Controls.Add(destinationFields, 1, 1);
            layout.Controls.Add(buttons, 0, 2);
            layout.SetColumnSpan(buttons, 2);
            layout.Controls.Add(CreateLabel("Field Mappings"), 0, 3);
            layout.Controls.Add(fieldMappings, 0, 4);
            layout.SetColumnSpan(fieldMappings, 2);
            Controls.Add(layout);

            // The lists are filled before any event is hooked, so the first display does not
            // depend on the mapping raising anything.
            ShowFields();
            mapping.FieldMappingAdded += Mapping_FieldMappingAdded;
            mapping.FieldMappingRemoved += Mapping_FieldMappingRemoved;
            mapping.FieldMappingsCleared += Mapping_FieldMappingsCleared;
            // Two of the subjects are fixed, and the third carries this mapping's id, so for id 7
            // it reads "Project.Mapping.7.Query.Comitted".
            fieldsChanged = new SystemEvent[]
            {
                new SystemEvent("Project.Mapping.Destination.Assigned"),
                new SystemEvent("Project.Mapping.Source.Assigned"),
                new SystemEvent(string.Format("Project.Mapping.{0}.Query.Comitted", mapping.IdField.Value))
            };
            foreach (SystemEvent subscription in fieldsChanged)
            {
                PublishSubscribeManager.GetService().Subscribe(subscription, new EnterpriseEventDelegate.ProcessEnterpriseEvent(FieldsChanged));
            }
        }

        /// <summary>
        /// The mapping edited.
        /// </summary>
        public IEntityMapping Mapping
        {
            get { return mapping; }
        }

        /// <summary>
        /// The field mappings as shown: source, destination and mapping type of each.
        /// </summary>
        public ListView FieldMappings
        {
            get { return fieldMappings; }
        }

        #region Jobs

        /// <summary>
        /// Maps the chosen source field to the chosen destination field.
        /// </summary>
        public void AddFieldMapping()
        {
            IMappableField source = sourceFields.SelectedItem as IMappableField;
            IMappableField destination = destinationFields.SelectedItem as IMappableField;
            // Without both selections an information box is shown and the mapping is left
            // unchanged.
            if (source == null || destination == null)
            {
                MessageBox.Show("Choose a source field and a destination field.", "Add Mapping", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            IFieldMapping fieldMapping = CreateFieldMapping(source, destination);
            // Because of the short-circuit, the casts to ISimpleTypeField run only when a field
            // mapping was created; the pair is then rejected if TypeConverterUtils finds the two
            // field types incompatible.
            if (fieldMapping == null
                || !TypeConverterUtils.CheckTypeCompatible(((ISimpleTypeField)source).FieldType, ((ISimpleTypeField)destination).FieldType))
            {
                MessageBox.Show(source.FieldName + " cannot be mapped to " + destination.FieldName + ".", "Add Mapping", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            try
            {
                // Validation comes before the add, so a field mapping the mapping refuses is never
                // added; only InvalidMappingException is caught and shown. The new row comes from
                // Mapping_FieldMappingAdded, not from this method.
                mapping.ValidateFieldMapping(fieldMapping);
                mapping.AddFieldMapping(fieldMapping);
            }
            catch (InvalidMappingException ex)
            {
                MessageBox.Show(ex.Message, "Add Mapping", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Removes the chosen field mappings.
        /// </summary>
        public void RemoveFieldMapping()
        {
            foreach (ListViewItem item in fieldMappings.SelectedItems)
            {
                // Each selected row's Tag holds the field mapping that AddRow stored there; the
                // row itself goes away in Mapping_FieldMappingRemoved.
                mapping.RemoveFieldMapping((IFieldMapping)item.Tag);
            }
        }

        /// <summary>
        /// Pairs the source and destination fields by name.
        /// </summary>
        public void AutoMap()
        {
            // The manager is looked up on every call, and any field mappings it adds reach the
            // list through the mapping's events.
            ServiceManager.GetService<MappingProjectManager>("MappingProjectManager").AutoMap(mapping);
        }

        /// <summary>
        /// The field mapping of the pair, by the kinds of its fields; null for a pair no field
        /// mapping joins.
        /// </summary>
        private static IFieldMapping CreateFieldMapping(IMappableField source, IMappableField destination)
        {
            // The first matching pair wins. Only four pairs are accepted: a column to a simple
            // property or member, and a simple property or member to a database parameter. A
            // column paired with a database parameter, for example, returns null.
            if (source is IColumnField && destination is ISimplePropertyField)
                return new ColumnToSimpleProperty((IColumnField)source, (ISimplePropertyField)destination);
            if (source is IColumnField && destination is ISimpleMemberField)
                return new ColumnToSimpleMember((IColumnField)source, (ISimpleMemberField)destination);
            if (source is ISimplePropertyField && destination is IDatabaseParameterField)
                return new SimplePropertyToDatabaseParameter((ISimplePropertyField)source, (IDatabaseParameterField)destination);
            if (source is ISimpleMemberField && destination is IDatabaseParameterField)
                return new SimpleMemberToDatabaseParameter((ISimpleMemberField)source, (IDatabaseParameterField)destination);
            return null;
        }

        #endregion

        #region Display

        private void ShowFields()
        {
            // Both field lists are rebuilt from the mapping's current source and destination,
            // which discards their selections, and the field mapping rows are reloaded as well.
            FillFields(sourceFields, mapping.Source.GetAllMappableFields());
            FillFields(destinationFields, mapping.Destination.GetAllMappableFields());
            ShowFieldMappings();
        }

        private static void FillFields(ListBox list, IMappableField[] fields)
        {
            list.BeginUpdate();
            list.Items.Clear();
            list.Items.AddRange(fields);
            list.EndUpdate();
        }

        private void ShowFieldMappings()
        {
            fieldMappings.BeginUpdate();
            // Clearing first makes the list match the mapping exactly rather than add to the
            // existing rows.
            fieldMappings.Items.Clear();
            foreach (IFieldMapping fieldMapping in mapping.GetAllFieldMappings())
            {
                AddRow(fieldMapping);
            }
            fieldMappings.EndUpdate();
        }

        private void AddRow(IFieldMapping fieldMapping)
        {
            ListViewItem item = new ListViewItem(new string[]
            {
                fieldMapping.SourceFieldKey, fieldMapping.DestinationFieldKey, fieldMapping.FieldMappingType.ToString()
            });
            // The Tag links the row to its field mapping; FindRow and RemoveFieldMapping depend on
            // it.
            item.Tag = fieldMapping;
            fieldMappings.Items.Add(item);
        }

        /// <summary>
        /// The mapping tells of a change before its lists hold it, so the row is taken from the
        /// event; it also tells of a field mapping it already holds, which keeps its one row.
        /// </summary>
        private void Mapping_FieldMappingAdded(object sender, FieldMappingCollectionEventArgs<IFieldMapping> e)
        {
            if (FindRow(e.OperatedFieldMapping) == null)
            {
                AddRow(e.OperatedFieldMapping);
            }
        }

        private ListViewItem FindRow(IFieldMapping fieldMapping)
        {
            foreach (ListViewItem item in fieldMappings.Items)
            {
                // Rows are added only by AddRow, so Tag is never null here. A mapping with no row
                // gives null, and the remove handler then does nothing.
                if (item.Tag.Equals(fieldMapping))
                {
                    return item;
                }
            }
            return null;
        }

        private void Mapping_FieldMappingRemoved(object sender, FieldMappingCollectionEventArgs<IFieldMapping> e)
        {
            ListViewItem item = FindRow(e.OperatedFieldMapping);
            if (item != null)
            {
                fieldMappings.Items.Remove(item);
            }
        }

        private void Mapping_FieldMappingsCleared(object sender, EventArgs e)
        {
            fieldMappings.Items.Clear();
        }

        /// <summary>
        /// A type assigned to this mapping, or its query committed, brings other fields.
        /// </summary>
        private void FieldsChanged(SystemEvent anEvent)
        {
            object mappingId = anEvent.GetArgument("MappingId");
            // An event without a MappingId refreshes every open editor. With one, only the editor
            // whose mapping id equals it is refreshed: MappingId 7 refreshes the editor of mapping
            // 7 and leaves the others alone.
            if (mappingId == null || mapping.IdField.Value.Equals(mappingId))
            {
                ShowFields();
            }
        }

        /// <summary>
        /// The field's mapping name and type, e.g. "CompanyName [String]", and "(parameter)" after a
        /// query's parameter.
        /// </summary>
        private static string Describe(IMappableField field)
        {
            ISimpleTypeField simpleField = field as ISimpleTypeField;
            // A field that is not an ISimpleTypeField shows its mapping name alone. The type comes
            // before the parameter mark, as in "Id [Int32] (parameter)".
            string text = simpleField == null ? field.MappingName : field.MappingName + " [" + simpleField.FieldType + "]";
            return field is IParameterField ? text + " (parameter)" : text;
        }

        private static Button CreateButton(string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.AutoSize = true;
            button.Click += click;
            return button;
        }

        private static Label CreateLabel(string text)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            return label;
        }

        #endregion

        /// <summary>
        /// Stops following the mapping when the document is closed.
        /// </summary>
        public override void ClearControl()
        {
            // These detach the handlers added in the constructor; the base class is cleared last.
            mapping.FieldMappingAdded -= Mapping_FieldMappingAdded;
            mapping.FieldMappingRemoved -= Mapping_FieldMappingRemoved;
            mapping.FieldMappingsCleared -= Mapping_FieldMappingsCleared;
            foreach (SystemEvent subscription in fieldsChanged)
            {
                PublishSubscribeManager.GetService().UnSubscribe(subscription);
            }
            base.ClearControl();
        }
    }
}
