/*
 * Shows a complex type field in a details list, one row per field with its dotted path, whether it
 * is a member or a property, and its type name. Nested complex types are walked depth first, so a
 * nested type's fields follow its own row. A label above the list names the class, or the field
 * name when there is no runtime info.
 */
using System;
using System.Windows.Forms;
using Common.Utilities;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Services.CrossDomainService;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The complex type panel: the properties and members of a type with their types, the fields
    /// of nested types under their path.
    /// </summary>
    public class ComplexTypePanelControl : BaseControl
    {
        private readonly ListView fields = new ListView();
        private readonly DisplayFormatter formatter = new DisplayFormatter();

        public ComplexTypePanelControl(IComplexTypeField complexType)
        {
            View = complexType;
            fields.Dock = DockStyle.Fill;
            fields.View = System.Windows.Forms.View.Details;
            fields.FullRowSelect = true;
            fields.Columns.Add("Name", 200);
            fields.Columns.Add("Kind", 80);
            fields.Columns.Add("Type", 260);
            AddFields(complexType, string.Empty);
            // Adding the fill-docked list before the top-docked label lets the label take the top
            // edge and the list fill what remains.
            Controls.Add(fields);

            Label title = new Label();
            title.Dock = DockStyle.Top;
            title.AutoSize = true;
            title.Padding = new Padding(3);
            title.Text = complexType.FieldRuntimeInfo == null ? complexType.FieldName : complexType.FieldRuntimeInfo.ClassName;
            Controls.Add(title);
        }

        /// <summary>
        /// The fields as shown: name, kind (Property or Member) and type of each.
        /// </summary>
        public ListView Fields
        {
            get { return fields; }
        }

        private void AddFields(IComplexTypeField complexType, string path)
        {
            foreach (IField field in complexType.GetAllFields())
            {
                string name = path + field.FieldName;
                // Any field that is not an IMemberField is shown as Property.
                string kind = field is IMemberField ? "Member" : "Property";
                IComplexTypeField nestedType = field as IComplexTypeField;
                ISimpleTypeField simpleField = field as ISimpleTypeField;
                string typeName = string.Empty;
                // A nested type without runtime info, or a field of neither kind, gets an empty
                // type name.
                if (nestedType != null && nestedType.FieldRuntimeInfo != null)
                {
                    typeName = nestedType.FieldRuntimeInfo.ClassName;
                }
                else if (simpleField != null)
                {
                    Type type = EnumConversionUtils.ConvertBasicTypeToType(simpleField.FieldType, simpleField.IsNullable);
                    typeName = formatter.FormatTypeName(type.Name, type);
                }
                fields.Items.Add(new ListViewItem(new string[] { name, kind, typeName }));
                if (nestedType != null)
                {
                    // Children get the parent's path plus a dot, so a field City inside Address is
                    // listed as Address.City, right below Address.
                    AddFields(nestedType, name + ".");
                }
            }
        }
    }
}
