/*
 * Shows a simple property field of a complex type as a tree node whose label is the property's
 * alias when one is set, and its field name otherwise. Renaming the label runs
 * ValidatePropertyName, which checks the text's characters and then looks for a clash with the
 * simple fields of the owning complex type. A rejected name cancels the edit and shows a message
 * box, while an accepted name is stored as the field's alias. Read-only FieldType and FieldName
 * properties expose the field's type and displayed name to a property grid.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Common;
using Common.Types;
using Common.Utilities;
using IxvaTro.DomainViewModel;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Services.CrossDomainService;

namespace Services.DomainViewModel.SolutionViewModel
{
    public class SimpleTypeViewModel : TreeViewModel
    {
        private ISimplePropertyField simpleField;
        private IComplexTypeField complexType;

        [Browsable(false)]
        public IComplexTypeField ComplexType
        {
            get { return complexType; }
            set { complexType = value; }
        }

        [Browsable(false)]
        public ISimplePropertyField SimpleField
        {
            get { return simpleField; }
            set { simpleField = value; }
        }


        public SimpleTypeViewModel(ISimplePropertyField aSimplePropertyField, IComplexTypeField aComplexTypeFl)
            : base()
        {
            SimpleField = aSimplePropertyField;
            // An empty or null alias falls back to FieldName, the same rule the FieldName property
            // uses.
            Text = (SimpleField.AliasName != null && SimpleField.AliasName.Length > 0) ? SimpleField.AliasName : SimpleField.FieldName;
            ComplexType = aComplexTypeFl;
            IconIndex = 15;
            SelectedIconIndex = 15;
        }

        public override void ConstructMenuOptions()
        {

        }

        public override bool AllowEdit()
        {
            return false;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: empty text, one of the characters @ .
        /// , space !, a leading digit, any other punctuation or symbol except underscore, and
        /// finally a case-insensitive name clash. For example, "2total" fails on the digit,
        /// "net-amount" fails on the hyphen, and "net_amount" passes the character checks.
        /// </summary>
        public bool ValidatePropertyName(string aPropertyName, out string errorMessage)
        {
            if (aPropertyName.Length == 0)
            {
                errorMessage = StringMessages.ClassNameRequired;
                return false;
            }
            else if (aPropertyName.IndexOfAny(new char[] { '@', '.', ',', ' ', '!' }) > -1)
            {
                errorMessage = StringMessages.InvalidPropertyName;
                return false;
            }
            else if (Char.IsDigit(aPropertyName[0]))
            {
                errorMessage = StringMessages.InvalidPropertyName;
                return false;
            }
            else
            {
                char[] tmp = aPropertyName.ToCharArray();
                foreach (char c in tmp)
                {
                    if (Char.IsPunctuation(c) || Char.IsSymbol(c))
                    {
                        // Char.IsPunctuation counts underscore as punctuation, so underscore has
                        // to be let through explicitly.
                        if (c != '_')
                        {
                            errorMessage = StringMessages.InvalidPropertyName;
                            return false;
                        }
                    }
                }

                //check if the name has duplicates
                if (!IsPropertyNameDuplicated(aPropertyName))
                {
                    errorMessage = StringMessages.PropertyNameAlreadyExists;
                    return false;
                }
                errorMessage = "";
                return true;
            }
        }

        /// <summary>
        /// Returns false when any simple property field of ComplexType has this name ignoring case,
        /// and true otherwise, so the caller treats false as a clash. Only FieldName is compared,
        /// not aliases, and non-simple fields are skipped.
        /// </summary>
        bool IsPropertyNameDuplicated(string aPropertyName)
        {
            IMappableField[] tmpFields = ComplexType.GetAllMappableFields();
            foreach (IMappableField mapField in tmpFields)
            {
                if (mapField is ISimplePropertyField)
                {
                    ISimplePropertyField tmpProperty = mapField as ISimplePropertyField;
                    if (tmpProperty.FieldName.ToLower().Equals(aPropertyName.ToLower())) return false;
                }
            }
            return true;
        }

        public override void OnLabelEdited(ref bool cancel, string label)
        {
            //only do something once text has changed
            string errorMessage = null;
            if (!ValidatePropertyName(label, out errorMessage))
            {
                cancel = true;
                MessageBox.Show(errorMessage, "Invalid Property Name");
                return;
            }
            else
            {
                cancel = false;
                // A valid label equal to the current alias, ignoring case, still cancels the edit
                // and leaves the alias unchanged.
                if (SimpleField.AliasName != null && label.ToLower().Equals(SimpleField.AliasName.ToLower()))
                    cancel = true;
                else
                {
                    cancel = false;
                    SimpleField.AliasName = label;
                }
            }
        }

        [DisplayName("Field Type")]
        [Category("Property Field Information")]
        public string FieldType
        {
            get
            {
                if (SimpleField != null)
                {
                    // Converts the stored basic type and nullability to a CLR type, then formats
                    // that type's name for display.
                    Type tmp = EnumConversionUtils.ConvertBasicTypeToType(SimpleField.FieldType, SimpleField.IsNullable);
                    DisplayFormatter formatter = new DisplayFormatter();
                    return formatter.FormatTypeName(tmp.Name, tmp);
                }
                else return "";
            }
        }

        [Category("Property Field Information")]
        [DisplayName("Field Name")]
        public string FieldName
        {
            get
            {
                if (SimpleField != null)
                {
                    if (SimpleField.AliasName != null && SimpleField.AliasName.Length > 0) return SimpleField.AliasName;
                    else return SimpleField.FieldName;
                }
                else return "";
            }
        }
    }
}
