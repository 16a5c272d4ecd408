/*
 * Abstract base that turns a mapping into a generated C# or Visual Basic class file through
 * CodeDOM. A subclass's build method must create the namespace with InitializeNameSpace, add the
 * class from CreateClass to it and fill that class, for example with CreateMemberProperty.
 * WriteSourceFileFromSource or WriteSourceFileFromDestination then calls that build, picks the
 * provider by Language and hands off to GenerateCode. GenerateCode writes CurrentNameSpace, the
 * state shared between the two steps, to the path in the class settings; the returned declaration
 * only decides whether anything is written. The entity handed to GenerateCode is used there only
 * to be attached to a wrapped generation exception.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;
using Microsoft.VisualBasic;

using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.ManagedTypes.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Exceptions;

using Common.Types;
using Common.Utilities;

namespace IxvaTro.SystemMappings.ManagedTypes
{
    public abstract class ManagedType : IManagedType
    {
        private IMappableEntity sourceMappableEntity = null;
        private IMappableEntity destinationMappableEntity = null;

        private IClassSettings classSettings = null;

        /// <summary>
        /// Set by InitializeNameSpace and read by GenerateCode; a build that returns a class
        /// without calling InitializeNameSpace leaves the previous namespace, or null, to be
        /// written.
        /// </summary>
        private CodeNamespace currentNameSpace;

        private string assemblyName = null;
        protected string AssemblyName
        {
            get
            {
                return assemblyName;
            }
            set
            {
                assemblyName = value;
            }
        }
        protected CodeNamespace CurrentNameSpace
        {
            get
            {
                return currentNameSpace;
            }
            set
            {
                currentNameSpace = value;
            }

        }

        private Common.Types.EntityMappingType mappingType = EntityMappingType.QueryToType;
        public EntityMappingType MappingType
        {
            get
            {
                return mappingType;
            }

            set
            {
                mappingType = value;
            }
        }
        public IMappableEntity SourceType
        {
            get
            {
                return sourceMappableEntity;
            }
            set
            {
                sourceMappableEntity = value;
            }
        }

        public IMappableEntity DestinationType
        {
            get
            {
                return destinationMappableEntity;
            }
            set
            {
                destinationMappableEntity = value;
            }
        }

        public IClassSettings ClassInformation
        {
            get
            {
                return classSettings;
            }
            set
            {
                classSettings = value;
            }
        }
        private LanguageType languageType = LanguageType.CSharp;
        public LanguageType Language
        {
            get
            {
                return languageType;
            }
            set
            {
                languageType = value;
            }
        }
        /// <summary>
        /// Every argument is stored through this class's properties; a subclass that redeclares a
        /// property with the same name does not affect these assignments, which reach this class's
        /// fields.
        /// </summary>
        public ManagedType(IMappableEntity aSourceMappableEntity, IClassSettings aClassSettings, LanguageType aLanguageType, string anAssembly,IMappableEntity aDestinationMappableEntity, Common.Types.EntityMappingType anEntityMappingType, string aMappingID)
        {
            Language = aLanguageType;
            ClassInformation = aClassSettings;
            SourceType = aSourceMappableEntity;
            DestinationType = aDestinationMappableEntity;
            AssemblyName = anAssembly;
            MappingType = anEntityMappingType;
            MappingID = aMappingID;
        }
        private string mappingID = null;
        public string MappingID
        {
            get
            {
                return mappingID;
            }
            set
            {
                mappingID = value;
            }
        }
        /// <summary>
        /// Any Language other than CSharp, not just VB, is written with the Visual Basic provider.
        /// </summary>
        public void WriteSourceFileFromSource()
        {
            CodeTypeDeclaration retVal = BuildClassCodeFromSource();

            if (Language == LanguageType.CSharp)
                this.CSharpCode(retVal,this.SourceType);
            else
                this.VBCode(retVal,SourceType);

        }
        /// <summary>
        /// Same flow as WriteSourceFileFromSource, but the class is built from the destination
        /// entity, and that entity goes with any wrapped exception.
        /// </summary>
        public void WriteSourceFileFromDestination()
        {
            CodeTypeDeclaration retVal = BuildClassCodeFromDestination();

            if (Language == LanguageType.CSharp)
                this.CSharpCode(retVal, this.DestinationType);
            else
                this.VBCode(retVal,DestinationType);

        }
        public abstract CodeTypeDeclaration BuildClassCodeFromSource();
        public abstract IComplexTypeField BuildComplexType();
        public abstract CodeTypeDeclaration BuildClassCodeFromDestination();

        /// <summary>
        /// Each call replaces CurrentNameSpace, so only the namespace from the latest build is ever
        /// written; the System and System.Text imports are added to every generated file.
        /// </summary>
        protected CodeNamespace InitializeNameSpace(String Name)
        {


            CurrentNameSpace = new CodeNamespace(Name);

            CurrentNameSpace.Imports.Add(new CodeNamespaceImport("System"));
            CurrentNameSpace.Imports.Add(new CodeNamespaceImport("System.Text"));

            return CurrentNameSpace;
        }
        /// <summary>
        /// The generated class is public, partial and marked [Serializable]; the caller still has
        /// to add it to the namespace's Types for it to be written.
        /// </summary>
        protected CodeTypeDeclaration CreateClass(String Name)
        {
            CodeTypeDeclaration retValue = new CodeTypeDeclaration(Name);

            CodeAttributeDeclaration classAttribute = new CodeAttributeDeclaration("Serializable");
            retValue.CustomAttributes.Add(classAttribute);

            retValue.IsClass = true;
            retValue.IsPartial = true;
            retValue.Attributes = MemberAttributes.Public;

            return retValue;
        }
        /// <summary>
        /// Builds a local declaration initialized by the parameterless constructor: for
        /// StringBuilder and "sb" the C# output reads roughly "System.Text.StringBuilder sb = new
        /// System.Text.StringBuilder();", so the type needs such a constructor for the generated
        /// code to compile.
        /// </summary>
        protected CodeVariableDeclarationStatement DeclareVariables(Type DataType, String Name)
        {

            CodeTypeReference typeReference = new CodeTypeReference(DataType);
            CodeVariableDeclarationStatement decVar = new CodeVariableDeclarationStatement(typeReference, Name);

            CodeObjectCreateExpression newVariable = new CodeObjectCreateExpression();
            newVariable.CreateType = typeReference;
            decVar.InitExpression = newVariable;

            return decVar;
        }
        /// <summary>
        /// The generated accessors read and write this.&lt;aFieldName&gt;, so the named backing
        /// field must exist in the class; no check is made here.
        /// </summary>
        protected CodeMemberProperty CreateMemberProperty(String aPropertyName, Type propertyType, bool hasGet, bool hasSet, String aFieldName)
        {
            CodeMemberProperty p = new CodeMemberProperty();
            p.Name = aPropertyName;
            p.Attributes = MemberAttributes.Public;
            p.Type = new CodeTypeReference(propertyType);

            p.HasGet = hasGet;
            p.HasSet = hasSet;

            // A statement would turn its accessor on again, so only the accessors asked for get one.
            if (hasGet)
                p.GetStatements.Add(new CodeMethodReturnStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), aFieldName)));
            if (hasSet)
                p.SetStatements.Add(new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), aFieldName), new CodePropertySetValueReferenceExpression()));

            return p;

        }
        protected void GenerateCode(CodeDomProvider aCodeProvider, IMappableEntity theMappableEntity)
        {
            try
            {
                CodeGeneratorOptions theOptions = new CodeGeneratorOptions();

                // C style puts braces on their own lines.
                theOptions.BracingStyle = "C";

                // CreateDirectory also creates any missing parent directories of the output path.
                bool tempDirectoryFound = Directory.Exists(this.ClassInformation.ClassCodeFileSettings.CodeFileDiskAttribute.DirectoryName);
                if (!tempDirectoryFound)
                {
                    Directory.CreateDirectory(ClassInformation.ClassCodeFileSettings.CodeFileDiskAttribute.DirectoryName);
                }

                string filePath = ClassInformation.ClassCodeFileSettings.CodeFileDiskAttribute.FullName;

                IndentedTextWriter outputWriter = null;

                try
                {
                    // Passing false overwrites an existing file rather than appending; lines are
                    // indented with tabs.
                    outputWriter = new IndentedTextWriter(new StreamWriter(filePath, false), "\t");
                    CodeCompileUnit codeUnit = new CodeCompileUnit();
                    codeUnit.Namespaces.Add(this.CurrentNameSpace);
                    aCodeProvider.GenerateCodeFromCompileUnit(codeUnit, outputWriter, theOptions);

                }
                finally
                {
                    // Closing the IndentedTextWriter also closes the StreamWriter underneath,
                    // releasing the file even when generation throws.
                    if (outputWriter != null)
                    {
                        outputWriter.Close();
                    }
                }
            }
            catch (NotImplementedException e)
            {
                
                // Only NotImplementedException is wrapped with the entity; I/O errors and anything
                // else thrown above pass out unchanged.
                throw new ManagedTypeCodeCreationException(e.Message,e,theMappableEntity);
            }
            
        }
        /// <summary>
        /// A null declaration leaves the disk untouched. The declaration itself is not passed on,
        /// since GenerateCode writes the namespace.
        /// </summary>
        protected void VBCode(CodeTypeDeclaration ctdecl, IMappableEntity theMappableEntity)
        {
            if (ctdecl != null)
            {
                VBCodeProvider codeProvider = new VBCodeProvider();
                GenerateCode(codeProvider,theMappableEntity);
            }
        }
        /// <summary>
        /// C# counterpart of VBCode, with the same null rule.
        /// </summary>
        protected void CSharpCode(CodeTypeDeclaration ctdecl, IMappableEntity theMappableEntity)
        {
            if (ctdecl != null)
            {
                CSharpCodeProvider codeProvider = new CSharpCodeProvider();
                GenerateCode(codeProvider,theMappableEntity);
            }
        }
    }
}
