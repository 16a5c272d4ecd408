/*
 * Generates and describes a class that mirrors a query entity and a complex type. Building from
 * the source turns each column of the query into a private "_"-prefixed field plus a public
 * get/set property. Building from the destination does the same for each simple property of the
 * complex type and skips every other kind. BuildComplexType instead produces an in-memory complex
 * type that points at the generated class through AssemblyName and the class settings' full name,
 * filled from columns or, for other mapping types, from database parameters. Names go through
 * StringUtil.ReplaceChars, and column names starting with a digit get a "Property" prefix in both
 * the class and the complex type.
 */
using System;

using System.CodeDom;
using System.CodeDom.Compiler;

using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Fields;

using Common.Utilities;

namespace IxvaTro.SystemMappings.ManagedTypes
{
    public class QueryEntityToComplexManagedType : ManagedType, Interfaces.IQueryEntityToComplexManagedType
    {
        private IQueryEntity queryEntity = null;

        private IComplexTypeField typeEntity = null;

        public QueryEntityToComplexManagedType(IQueryEntity aQueryEntity, IClassSettings aClassSettings,Common.Types.LanguageType aLanguageType, string anAssemblyName,IComplexTypeField aComplexTypeEntity, Common.Types.EntityMappingType anEntityMappingType, string aMappingID)
            : base(aQueryEntity, aClassSettings,aLanguageType,anAssemblyName,aComplexTypeEntity,anEntityMappingType, aMappingID)
        {
            // SourceType and DestinationType here are this class's narrower properties, which hide
            // the base ones. The base constructor fills ManagedType's copies and these two lines
            // fill this class's, so both start with the same objects.
            SourceType = aQueryEntity;
            DestinationType = aComplexTypeEntity;
        }
        /// <summary>
        /// Returns null when there is no source, and the write methods then produce no file.
        /// </summary>
        public override CodeTypeDeclaration BuildClassCodeFromSource()
        {
            if (SourceType != null)
            {
                IClassSettings settingsInfo = this.ClassInformation;

                CodeNamespace theNameSpace = this.InitializeNameSpace(settingsInfo.Namespace);

                CodeTypeDeclaration theClass = this.CreateClass(settingsInfo.Name);

                theNameSpace.Types.Add(theClass);

                IColumnField[] theFields = SourceType.GetAllColumnFields();

                foreach (IColumnField field in theFields)
                {
                    //Create a Member Field
                    CodeMemberField aField = new CodeMemberField();
                    String fieldName = StringUtil.ReplaceChars(field.FieldName);

                    aField.Name = "_" + fieldName;
                    aField.Type = new CodeTypeReference(EnumConversionUtils.ConvertBasicTypeToType(field.FieldType, field.IsNullable));
                    aField.Attributes = MemberAttributes.Private;

                    theClass.Members.Add(aField);

                    //Create a Member Property for the Field

                    String propertyName = fieldName;
                    // Worked case: a cleaned name "2ndValue" gives field "_2ndValue" and property
                    // "Property2ndValue". An empty cleaned name makes Char.IsDigit throw
                    // ArgumentOutOfRangeException.
                    if (Char.IsDigit(fieldName, 0))
                    {
                        propertyName = "Property" + fieldName;
                    }

                    CodeMemberProperty aProperty = this.CreateMemberProperty(propertyName, EnumConversionUtils.ConvertBasicTypeToType(field.FieldType, field.IsNullable), true, true, aField.Name);
                    theClass.Members.Add(aProperty);


                }
                return theClass;
            }
            else
                return null;

        }
        public override CodeTypeDeclaration BuildClassCodeFromDestination()
        {
            if (DestinationType != null)
            {
                IClassSettings settingsInfo = this.ClassInformation;

                CodeNamespace theNameSpace = this.InitializeNameSpace(settingsInfo.Namespace);

                CodeTypeDeclaration theClass = this.CreateClass(settingsInfo.Name);

                theNameSpace.Types.Add(theClass);

                IPropertyField[] theFields = DestinationType.GetAllPropertyFields();

                foreach (IPropertyField pField in theFields)
                {
                    // Properties that are not ISimplePropertyField get neither a field nor a
                    // property in the generated class.
                    if (pField is ISimplePropertyField)
                    {
                        ISimplePropertyField field = pField as ISimplePropertyField;

                        //Create a Member Field
                        CodeMemberField aField = new CodeMemberField();
                        aField.Name = "_" + StringUtil.ReplaceChars(field.PropertyName);

                        // Nullability is passed on here, as in the source build, which converts
                        // the column type with it.
                        Type tempType = EnumConversionUtils.ConvertBasicTypeToType(field.FieldType,field.IsNullable);

                        aField.Type = new CodeTypeReference(tempType);
                        aField.Attributes = MemberAttributes.Private;

                        theClass.Members.Add(aField);

                        //Create a Member Property for the Field

                        String tempPropertyName = null;

                        // A non-empty alias becomes the property name without ReplaceChars or a
                        // digit prefix, while the backing field keeps the cleaned PropertyName: a
                        // property whose cleaned name is "Amount" with alias "Total" yields field
                        // "_Amount" behind property "Total".
                        if (field.AliasName != null && field.AliasName.Length > 0)
                            tempPropertyName = field.AliasName;
                        else
                            tempPropertyName = StringUtil.ReplaceChars(field.PropertyName);

                        CodeMemberProperty aProperty = this.CreateMemberProperty(tempPropertyName, tempType, true, true, aField.Name);
                        theClass.Members.Add(aProperty);
                    }
                }
                return theClass;
            }
            else
                return null;

        }

        #region IQueryToComplexManagedType Members

        /// <summary>
        /// Assigning through this property updates only this class's field; ManagedType's
        /// SourceType, which the write methods pass to GenerateCode, keeps what the constructor
        /// stored.
        /// </summary>
        public IQueryEntity SourceType
        {
            get
            {
                return queryEntity;
            }
            set
            {
                queryEntity = value;
            }
        }
        public override IComplexTypeField BuildComplexType()
        {
            ComplexTypeField complexTypeField = new ComplexTypeField(this.ClassInformation.Name);
            Common.Interfaces.IDotNetRuntime assemblyObject = new DotNetRuntime(AssemblyName, ClassInformation.FullName);

            complexTypeField.AutoGeneratedClass = ClassInformation;
            complexTypeField.FieldRuntimeInfo = assemblyObject;

            complexTypeField.IsAutogenerated = true;
            complexTypeField.HasDefaultConstructor = true;

            if (this.MappingType == Common.Types.EntityMappingType.QueryToType)
            {
                IColumnField[] theFields = this.SourceType.GetAllColumnFields();

                foreach (IColumnField field in theFields)
                {
                    String theFieldName = StringUtil.ReplaceChars( field.FieldName);
                    // Same digit prefix as BuildClassCodeFromSource, so these property names match
                    // the generated ones.
                    if (Char.IsDigit(theFieldName, 0))
                        theFieldName = "Property" + theFieldName;

                    SimplePropertyField simpleField = new SimplePropertyField(theFieldName, field.FieldType, field.IsNullable, string.Empty);

                    complexTypeField.AddPropertyField(simpleField);
                }
            }
            else
            {
                // In any mapping type other than query to type, the query's database parameters
                // supply the properties instead of its columns.
                IDatabaseParameterField[] theFields = this.SourceType.GetAllDatabaseParameterFields();

                foreach (IDatabaseParameterField field in theFields)
                {
                    // This branch adds no digit prefix, so a parameter whose cleaned name starts
                    // with a digit keeps it as is.
                    String theFieldName = StringUtil.ReplaceChars( field.FieldName);
                    SimplePropertyField simpleField = new SimplePropertyField(theFieldName, field.FieldType, field.IsNullable, string.Empty);

                    complexTypeField.AddPropertyField(simpleField);
                }

            }
            return complexTypeField;

        }
        #endregion
        #region IQueryToComplexManagedType Members

        /// <summary>
        /// Like SourceType, this hides ManagedType's property; setting it here leaves unchanged the
        /// base copy that WriteSourceFileFromDestination uses.
        /// </summary>
        public IComplexTypeField DestinationType
        {
            get
            {
                return typeEntity;
            }
            set
            {
                typeEntity = value;
            }
        }

        #endregion

    }
}
