using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

using IxvaTro.SystemMappings;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Fields;
using IxvaTro.SystemMappings.Fields.Interfaces;
using BusinessServices.StorageService.Interfaces;
using DBCommon;
using DbCommon;
using BusinessServices.StorageService.Exceptions;
using Services.Exceptions;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Mapping;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using Common.Types;
using IxvaTro.SystemMappings.Entities;
using IxvaTro.SystemMappings.Entities.Interfaces;
using DbCommon.Interfaces;
using IxvaTro.SystemMappings.Collections;
using IxvaTro.SystemMappings.Collections.Interfaces;
using System.Xml;
using Common.Interfaces;

namespace BusinessServices.StorageService.Serializers
{
    class XmlSerializer : DomainSerializer
    {
        public override void Serialize(string path, IProjectSettings settings) {
            XmlDocument doc = new XmlDocument();
            this.Serialize(settings, out doc);
            WriteToDisk(doc, path);
        }

        public override void Serialize(IProjectSettings settings, out XmlDocument doc) {
            doc = new XmlDocument();

            XmlNode root = null;
            switch (settings.ProjectSettingsType) {
                case ProjectType.DatabaseProject:
                    root = this.CreateDatabaseProjectSettingsNode(doc, (settings as IDatabaseProjectSettings));
                    break;
                default:
                    // Only database projects can be saved. The root-null check below therefore
                    // guards the database builder alone.
                    throw new InvalidProjectException("Attempting to serialize invalid project of type '" + settings.ProjectSettingsType.ToString() + "'");
            }

            if (root != null) {
                doc.AppendChild(root);
            } else {
                throw new SerializationException("Could not instantiate root XmlNode '" + settings.ProjectSettingsType.ToString() + "'");
            }
        }

        public void Serialize(IManagedTypeSettings managedTypeSettings, ISettingsCollection<IClassSettings> classSettings, LanguageType language, out XmlDocument doc) {
            doc = new XmlDocument();
            XmlNode root = doc.CreateNode(XmlNodeType.Element, "ManagedTypeProject", string.Empty);
            XmlAttribute uuid = doc.CreateAttribute("ProjectGuid");
            uuid.Value = managedTypeSettings.ID.ToString();
            root.Attributes.Append(uuid);
            XmlAttribute name = doc.CreateAttribute("Name");
            name.Value = managedTypeSettings.TypesLibrary.Name;
            root.Attributes.Append(name);
            XmlAttribute lang = doc.CreateAttribute("Language");
            // This writes the enum name. Enum.GetName returns null for an undefined value, which
            // would leave the attribute empty.
            lang.Value = Enum.GetName(typeof(LanguageType), language);
            root.Attributes.Append(lang);

            XmlNode dll = this.CreateDllSettingsNode(doc, managedTypeSettings.TypesLibrary);
            root.AppendChild(dll);

            foreach (IClassSettings clsSetting in classSettings) {
                XmlNode clsNode = this.CreateClassSettingsNode(doc, clsSetting);
                root.AppendChild(clsNode);
            }

            doc.AppendChild(root);
        }

        public override void Serialize(IProjectSettings settings, out string xml) {
            XmlDocument doc = new XmlDocument();
            this.Serialize(settings, out doc);
            xml = doc.OuterXml;
        }

        public override void Deserialize(string path, out IProjectSettings settings) {

            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            try {

                // The reader takes the stream and does not close it. The finally block below does.
                System.Xml.XPath.XPathDocument xdoc = new System.Xml.XPath.XPathDocument(System.Xml.XmlReader.Create(stream));
                System.Xml.XPath.XPathNavigator nav = xdoc.CreateNavigator();
            

                // The root element's name selects the parser. XMLProjectSettings and any other
                // root name are rejected.
                string prjType = nav.SelectSingleNode("/node()").Name;
                switch (prjType) {
                    case "DatabaseProjectSettings":
                        settings = ParseDatabaseProjectSettings(nav);
                        break;
                    case "XMLProjectSettings":
                    default:
                        throw new InvalidProjectException("Project of type '" + prjType + "' has not been implemented yet.");
                }

                // Path is taken from the file that was loaded, not from the XML. CreateProjectInfo
                // later writes this value out.
                settings.Path = path;

            } finally {
                if (stream != null) {
                    stream.Close();
                }
            }
        }

        public XmlDocument CreateSolutionData(IProjectSettings projectSettings, IManagedTypeSettings managedTypeSettings) {
            XmlDocument doc = new XmlDocument();

            XmlNode root = doc.CreateNode(XmlNodeType.Element, "SolutionData", string.Empty);
            XmlAttribute idAtt = doc.CreateAttribute("id");
            // The solution id is new on each call. The project ids below come from the settings,
            // wrapped in braces.
            idAtt.Value = "{" + Guid.NewGuid().ToString() + "}";
            root.Attributes.Append(idAtt);

            XmlNode proj = doc.CreateNode(XmlNodeType.Element, "Project", string.Empty);

            XmlAttribute projGUID = doc.CreateAttribute("id");
            projGUID.Value = "{" + projectSettings.ID.ToString() + "}";
            proj.Attributes.Append(projGUID);
            XmlAttribute name = doc.CreateAttribute("name");
            name.Value = projectSettings.Name;
            proj.Attributes.Append(name);
            XmlAttribute fileName = doc.CreateAttribute("file");
            fileName.Value = projectSettings.Name + ".csproj";
            proj.Attributes.Append(fileName);

            XmlNode typeLib = doc.CreateNode(XmlNodeType.Element, "Project", string.Empty);

            XmlAttribute typesLibUUID = doc.CreateAttribute("id");
            typesLibUUID.Value = "{" + managedTypeSettings.ID.ToString() + "}";
            typeLib.Attributes.Append(typesLibUUID);
            XmlAttribute typesLibname = doc.CreateAttribute("name");
            // Only the text before the first dot is used. For example, "Company.Types.dll" gives
            // the name "Company" and the file "Company.csproj".
            typesLibname.Value = managedTypeSettings.TypesLibrary.Name.Split('.')[0];
            typeLib.Attributes.Append(typesLibname);

            XmlAttribute typesLibfileName = doc.CreateAttribute("file");
            typesLibfileName.Value = managedTypeSettings.TypesLibrary.Name.Split('.')[0] + ".csproj";
            typeLib.Attributes.Append(typesLibfileName);


            root.AppendChild(proj);
            root.AppendChild(typeLib);
            doc.AppendChild(root);

            return doc;
        }

        public override void Serialize(string path, ISolutionSettings settings) {
            try {
                XmlDocument doc = new XmlDocument();

                XmlNode root = this.CreateSolutionSettingsNode(doc, settings);
                doc.AppendChild(root);
                WriteToDisk(doc, path);
            } catch (Exception ex) {
                throw new StorageException("Storage Service Exception", ex);
            }
        }

        public override void Deserialize(string path, out ISolutionSettings settings) {
            FileStream stream = null;
            // settings is given a value before anything can fail, which an out parameter requires.
            // Any error is rethrown wrapped in a StorageException.
            settings = new SolutionSettings();
            try {
                FileInfo fileInfo = new FileInfo(path);

                stream = fileInfo.Open(FileMode.Open, FileAccess.Read);
                System.Xml.XPath.XPathDocument xdoc = new System.Xml.XPath.XPathDocument(System.Xml.XmlReader.Create(stream));
                System.Xml.XPath.XPathNavigator nav = xdoc.CreateNavigator();
                // The path is relative to the document root, so the root element must be
                // SolutionSettings, or SelectSingleNode returns null.
                settings = ParseSolutionSettings(nav.SelectSingleNode("./SolutionSettings"));
            } catch (Exception ex) {
                throw new StorageException("Storage Service Exception", ex);
            } finally {
                if (stream != null) {
                    stream.Close();
                }
            }
        }

        #region private methods

        /// <summary>
        /// These are stamped into every saved project. On load, a product version above
        /// productVersion is rejected and a schema version below schemaVersion flags
        /// UpdateRequired.
        /// </summary>
        private System.Version productVersion = new System.Version("1.0.0.1");
        private System.Version schemaVersion = new System.Version("1.0.4");


        #region Create Nodes

        protected XmlNode CreateDatabaseProjectSettingsNode(XmlDocument doc, IDatabaseProjectSettings settings) {
            XmlNode node = this.CreateProjectSettingsNode(doc, settings, "DatabaseProjectSettings");

            XmlNode connName = doc.CreateNode(XmlNodeType.Element, "ConnectionName", string.Empty);
            connName.InnerText = settings.DatabaseProperties.ConnectionName;
            node.AppendChild(connName);

            XmlNode dbType = doc.CreateNode(XmlNodeType.Element, "DatabaseType", string.Empty);
            dbType.InnerText = settings.DatabaseProperties.DatabaseType.ToString();
            node.AppendChild(dbType);

            XmlNode connString = doc.CreateNode(XmlNodeType.Element, "ConnectionString", string.Empty);
            connString.InnerText = settings.DatabaseProperties.ConnectionString;
            node.AppendChild(connString);

            XmlNode connProvider = doc.CreateNode(XmlNodeType.Element, "ConnectionProvider", string.Empty);
            connProvider.InnerText = settings.DatabaseProperties.ConnectionProvider.DbMetadata.ProviderId;
            node.AppendChild(connProvider);

            XmlNode disableLoadMetadata = doc.CreateNode(XmlNodeType.Element, "DisableLoadingMetadataRelations", string.Empty);
            disableLoadMetadata.InnerText = settings.DatabaseProperties.DisableLoadMetadataRelations.ToString();
            node.AppendChild(disableLoadMetadata);

            XmlNode managedTypes = this.CreateManagedTypeSettingsNode(doc, settings.ManagedTypeManagement);
            node.AppendChild(managedTypes);

            return node;
        }

        protected XmlNode CreateManagedTypeSettingsNode(XmlDocument doc, IManagedTypeSettings settings) {
            XmlNode rootNode = doc.CreateNode(XmlNodeType.Element, "ManagedTypeSettings", string.Empty);

            XmlAttribute namespaceAtt = doc.CreateAttribute("Namespace");
            namespaceAtt.Value = settings.Namespace;
            rootNode.Attributes.Append(namespaceAtt);
            

            XmlAttribute id = doc.CreateAttribute("Id");
            id.Value = "{" + settings.ID.ToString() + "}";
            rootNode.Attributes.Append(id);
            XmlNode dllNode = this.CreateDllSettingsNode(doc, settings.TypesLibrary);
            rootNode.AppendChild(dllNode);

            return rootNode;
        }

        protected XmlNode CreateVersionNode(XmlDocument doc) {
            XmlNode version = doc.CreateNode(XmlNodeType.Element, "Version", string.Empty);
            XmlNode maj = doc.CreateNode(XmlNodeType.Element, "ProductVersion", string.Empty);
            maj.InnerText = productVersion.ToString();
            version.AppendChild(maj);

            XmlNode schema = doc.CreateNode(XmlNodeType.Element, "SchemaVersion", string.Empty);
            schema.InnerText = schemaVersion.ToString();
            version.AppendChild(schema);

            return version;
        }

        protected XmlNode CreateProjectSettingsNode(XmlDocument doc, IProjectSettings settings) {
            return this.CreateProjectSettingsNode(doc, settings, "ProjectSettings");
        }

        protected XmlNode CreateProjectSettingsNode(XmlDocument doc, IProjectSettings settings, string tagName) {
            XmlNode root = doc.CreateNode(XmlNodeType.Element, tagName, string.Empty);

            XmlAttribute name = doc.CreateAttribute("Name");
            name.Value = settings.Name;
            root.Attributes.Append(name);

            XmlAttribute ns = doc.CreateAttribute("Namespace");
            ns.Value = settings.NameSpace;
            root.Attributes.Append(ns);

            XmlAttribute lang = doc.CreateAttribute("Language");
            lang.Value = settings.Language.ToString();
            root.Attributes.Append(lang);

            XmlAttribute generics = doc.CreateAttribute("UseGenerics");
            generics.Value = settings.UseGenerics.ToString().ToLowerInvariant();
            root.Attributes.Append(generics);

            XmlAttribute uuid = doc.CreateAttribute("ProjectGuid");
            // A fresh GUID is written on every save. ProjectGuid therefore changes each time and
            // does not round-trip with settings.ID, and the loader does not read it back.
            uuid.Value = "{" + Guid.NewGuid().ToString() + "}";
            root.Attributes.Append(uuid);

            XmlNode verNode = this.CreateVersionNode(doc);
            root.AppendChild(verNode);

            XmlNode comment = doc.CreateNode(XmlNodeType.Element, "Comments", string.Empty);
            comment.InnerText = settings.Comment;
            root.AppendChild(comment);

            foreach (IClassSettings cSetting in settings.ClassSettingsCollection) {
                XmlNode classNode = this.CreateClassSettingsNode(doc, cSetting);
                root.AppendChild(classNode);
            }

            XmlNode dllNode = this.CreateDllSettingsNode(doc, settings.LibrarySettings);
            root.AppendChild(dllNode);

            // The cast to IDatabaseProjectSettings yields null for any other settings type. Only
            // database projects reach this point through Serialize.
            XmlNode mappingGroup = this.CreateMappingGroupNode(doc, (settings as IDatabaseProjectSettings));
            root.AppendChild(mappingGroup);


            return root;
        }

        protected XmlNode CreateClassSettingsNode(XmlDocument doc, IClassSettings settings) {
            XmlNode rootNode = doc.CreateNode(XmlNodeType.Element, "Class", string.Empty);

            XmlAttribute name = doc.CreateAttribute("Name");
            name.Value = settings.Name;
            rootNode.Attributes.Append(name);
          
            XmlAttribute ns = doc.CreateAttribute("Namespace");
            ns.Value = settings.Namespace;
            rootNode.Attributes.Append(ns);

            XmlNode comment = doc.CreateNode(XmlNodeType.Element, "Comments", string.Empty);
            comment.InnerText = settings.Comment;
            rootNode.AppendChild(comment);


            foreach (IMethodSettings mSettings in settings.Methods) {
                XmlNode methodNode = this.CreateMethodSettingsNode(doc, mSettings);
                rootNode.AppendChild(methodNode);
            }

            return rootNode;
        }

        protected XmlNode CreateMethodSettingsNode(XmlDocument doc, IMethodSettings settings) {
            XmlNode rootNode = doc.CreateNode(XmlNodeType.Element, "Method", string.Empty);

            XmlAttribute name = doc.CreateAttribute("Name");
            name.Value = settings.Name;
            rootNode.Attributes.Append(name);

            XmlAttribute isStatic = doc.CreateAttribute("IsStatic");
            isStatic.Value = settings.IsStatic.ToString().ToLowerInvariant();
            rootNode.Attributes.Append(isStatic);

            XmlAttribute region = doc.CreateAttribute("Region");
            region.Value = settings.RegionName;
            rootNode.Attributes.Append(region);

            XmlAttribute mappingReference = doc.CreateAttribute("MappingId");
            mappingReference.Value = settings.MappingReference.IdField.Value;
            rootNode.Attributes.Append(mappingReference);

            XmlNode comment = doc.CreateNode(XmlNodeType.Element, "Comments", string.Empty);
            comment.InnerText = settings.Comment;
            rootNode.AppendChild(comment);


            XmlNode returnTypeNode = this.CreateReturnTypeSettings(doc, settings.ReturnType);
            rootNode.AppendChild(returnTypeNode);

            return rootNode;
        }

        protected XmlNode CreateReturnTypeSettings(XmlDocument doc, IReturnTypeSettings settings) {
            XmlNode rootNode = doc.CreateNode(XmlNodeType.Element, "ReturnTypeSettings", string.Empty);
            if (settings == null) {
                return rootNode;
            }

            XmlAttribute name = doc.CreateAttribute("Name");
            name.Value = settings.Name;
            rootNode.Attributes.Append(name);

            XmlNode runtime = this.CreateDotNetRuntime(doc, settings.ReturnTypeRuntime, "ReturnType");
            rootNode.AppendChild(runtime);


            XmlNode comment = doc.CreateNode(XmlNodeType.Element, "Comments", string.Empty);
            comment.InnerText = settings.Comment;
            rootNode.AppendChild(comment);

            return rootNode;
        }

        protected XmlNode CreateDotNetRuntime(XmlDocument doc,  IDotNetRuntime rt, string tagName) {
            XmlNode root = doc.CreateNode(XmlNodeType.Element, tagName, string.Empty);
            if (rt == null) {
                return root;
            }

            XmlAttribute className = doc.CreateAttribute("ClassName");
            className.Value = rt.ClassName;
            root.Attributes.Append(className);

            XmlAttribute asm = doc.CreateAttribute("Assembly");
            asm.Value = rt.AssemblyName;
            root.Attributes.Append(asm);

            return root;
        }

        protected XmlNode CreateCodeFileSettingsNode(XmlDocument doc, ICodeFileSettings settings) {
            XmlNode rootNode = doc.CreateNode(XmlNodeType.Element, "CodeFileSettings", string.Empty);

            XmlAttribute name = doc.CreateAttribute("Name");
            name.Value = settings.Name;
            rootNode.Attributes.Append(name);

            XmlAttribute fileSubScript = doc.CreateAttribute("FileSubscript");
            fileSubScript.Value = settings.FileSubscript;
            rootNode.Attributes.Append(fileSubScript);

            XmlAttribute readonlyAtt = doc.CreateAttribute("IsReadOnly");
            readonlyAtt.Value = settings.ReadOnly.ToString().ToLowerInvariant();
            rootNode.Attributes.Append(readonlyAtt);

            XmlNode comment = doc.CreateNode(XmlNodeType.Element, "Comments", string.Empty);
            comment.InnerText = settings.Comment;
            rootNode.AppendChild(comment);

            return rootNode;
        }

        protected XmlNode CreateDllSettingsNode(XmlDocument doc, IDllSettings settings) {
            XmlNode rootNode = doc.CreateNode(XmlNodeType.Element, "DLLSetting", string.Empty);

            XmlAttribute name = doc.CreateAttribute("Name");
            name.Value = settings.Name;
            rootNode.Attributes.Append(name);

            XmlAttribute doDebug = doc.CreateAttribute("GenerateDebugSymbols");
            doDebug.Value = settings.DebugSymbols.ToString().ToLowerInvariant();
            rootNode.Attributes.Append(doDebug);

            XmlAttribute vsOutputVer = doc.CreateAttribute("VsOutputVersion");
            // This writes the enum name that ParseDllSettings reads back with Enum.Parse.
            vsOutputVer.Value = Enum.GetName(typeof(VsOutputVersion),settings.VsOutputVersion);
            rootNode.Attributes.Append(vsOutputVer);


            XmlNode comment = doc.CreateNode(XmlNodeType.Element, "Comments", string.Empty);
            comment.InnerText = settings.Comment;
            rootNode.AppendChild(comment);


            XmlNode reference = this.CreateReferenceNode(doc, settings.References.ToArray());
            rootNode.AppendChild(reference);


            return rootNode;
        }

        protected XmlNode CreateReferenceNode(XmlDocument doc, string[] references) {
            XmlNode root = doc.CreateNode(XmlNodeType.Element, "Reference", string.Empty);

            
            foreach (string refer in references) {
                XmlNode include = doc.CreateNode(XmlNodeType.Element, "Include", string.Empty);
                include.InnerText = refer;
                root.AppendChild(include);
            }

            return root;
        }

        protected XmlNode CreateMappingGroupNode(XmlDocument doc, IDatabaseProjectSettings setting) {
            XmlNode root = doc.CreateNode(XmlNodeType.Element, "MappingGroup", string.Empty);

            foreach (IEntityMapping mapping in setting.GetAllMappings()) {
                XmlNode mappingNode = this.CreateMappingNode(doc, mapping);
                root.AppendChild(mappingNode);
            }

            return root;
        }

        protected XmlNode CreateMappingNode(XmlDocument doc, IEntityMapping mapping) {
            XmlNode mappingNode = doc.CreateNode(XmlNodeType.Element, "Mapping", string.Empty);
            XmlAttribute id = doc.CreateAttribute("id");
            id.Value = mapping.IdField.Value;
            mappingNode.Attributes.Append(id);
            XmlAttribute mappingName = doc.CreateAttribute("mappingName");
            mappingName.Value = mapping.FieldName;
            mappingNode.Attributes.Append(mappingName);
            XmlAttribute entityMappingtype = doc.CreateAttribute("mappingType");
            entityMappingtype.Value = mapping.EntityMappingType.ToString();
            mappingNode.Attributes.Append(entityMappingtype);

            XmlNode sourceEntityNode = this.CreateSourceEntityNode(doc, mapping.Source);
            mappingNode.AppendChild(sourceEntityNode);

            XmlNode destEntityNode =  this.CreateDestinationEntityNode(doc, mapping.Destination);
            mappingNode.AppendChild(destEntityNode);

            XmlNode fieldMappingGroup = doc.CreateNode(XmlNodeType.Element, "FieldMappingGroup", string.Empty);
            foreach (IFieldMapping fMapping in mapping.GetAllFieldMappings()) {
                XmlNode fieldMapping = this.CreateFieldMapping(doc, fMapping);
                fieldMappingGroup.AppendChild(fieldMapping);
            }

            mappingNode.AppendChild(fieldMappingGroup);

            return mappingNode;
        }
        

        protected XmlNode CreateSourceEntityNode(XmlDocument doc, IMappableEntity entity) {
            XmlNode sourceEntity = doc.CreateNode(XmlNodeType.Element, "SourceEntity", string.Empty);
            XmlAttribute sourceType = doc.CreateAttribute("MappableEntityType");
            sourceType.Value = entity.EntityType.ToString();
            sourceEntity.Attributes.Append(sourceType);


            XmlNode source = doc.CreateNode(XmlNodeType.Element, "Source", string.Empty);
            // The Source placeholder is written only when the entity type is neither Query nor
            // ComplexType. Otherwise it is replaced by the Query or TypeEntity node that the
            // parser looks for.
            if (entity.EntityType == MappableEntityType.Query) {
                source = this.CreateMappableEntityNode(doc, (IQueryEntity)entity);
            } else if (entity.EntityType == MappableEntityType.Type) {
                source = this.CreateMappableEntityNode(doc, (IComplexTypeField)entity);
            }
            sourceEntity.AppendChild(source);
            return sourceEntity;
        }

        protected XmlNode CreateDestinationEntityNode(XmlDocument doc, IMappableEntity entity) {

            XmlNode destinationNode = doc.CreateNode(XmlNodeType.Element, "DestinationEntity", string.Empty);
            XmlAttribute destinationType = doc.CreateAttribute("MappableEntityType");
            destinationType.Value = entity.EntityType.ToString();
            destinationNode.Attributes.Append(destinationType);

            XmlNode destination = doc.CreateNode(XmlNodeType.Element, "Destination", string.Empty);
            // This mirrors CreateSourceEntityNode. ParseMappingGroup reads DestinationEntity/Query
            // for ComplexTypeToQuery mappings and DestinationEntity/TypeEntity/Type for
            // QueryToComplexType mappings.
            if (entity.EntityType == MappableEntityType.Query) {
                destination = this.CreateMappableEntityNode(doc, (IQueryEntity)entity);
            } else if (entity.EntityType == MappableEntityType.Type) {
                destination = this.CreateMappableEntityNode(doc, (IComplexTypeField)entity);
            }
            destinationNode.AppendChild(destination);

            return destinationNode;
        }

        protected XmlNode CreateMappableEntityNode(XmlDocument doc, IQueryEntity entity) {
            XmlNode queryEntity = doc.CreateNode(XmlNodeType.Element, "Query", string.Empty);
            XmlAttribute queryType = doc.CreateAttribute("QueryType");
            queryType.Value = Enum.GetName(typeof(QueryType), entity.QueryType);
            queryEntity.Attributes.Append(queryType);

            XmlNode queryText = doc.CreateNode(XmlNodeType.Element, "QueryText", string.Empty);
            queryText.InnerText = entity.QueryText;
            queryEntity.AppendChild(queryText);

            foreach (IDatabaseParameterField param in entity.GetAllDatabaseParameterFields()) {
                XmlNode paramNode = this.CreateQueryParameter(doc, param);
                queryEntity.AppendChild(paramNode);
            }

            foreach (IColumnField column in entity.GetAllColumnFields()) {
                XmlNode col =  this.CreateMappableFieldNode(doc, (ISimpleTypeField)column, "Column");
                queryEntity.AppendChild(col);
            }

            return queryEntity;
        }

        protected XmlNode CreateQueryParameter(XmlDocument doc, IDatabaseParameterField param) {
            XmlNode common = this.CreateMappableFieldNode(doc, (ISimpleTypeField)param, "QueryParameter");

            XmlAttribute orderIndex = doc.CreateAttribute("OrderIndex");
            // OrderIndex and Delimiter are read back by ParseMappingGroup. OrderIndex must be an
            // integer string for int.Parse.
            orderIndex.Value = param.OrderIndex.ToString();
            common.Attributes.Append(orderIndex);

            XmlAttribute delimiter = doc.CreateAttribute("Delimiter");
            delimiter.Value = param.Delimiter;
            common.Attributes.Append(delimiter);

            return common;
        }

        protected XmlNode CreateMappableEntityNode(XmlDocument doc, IComplexTypeField entity) {
            XmlNode complexType = doc.CreateNode(XmlNodeType.Element, "TypeEntity", string.Empty);

            XmlNode typeDef = this.CreateComplexTypeNode(doc, entity, "Type");
            complexType.AppendChild(typeDef);
            return complexType;
        }

        protected XmlNode CreateComplexTypeNode(XmlDocument doc, IComplexTypeField field, string tagName) {
            XmlNode root = doc.CreateNode(XmlNodeType.Element, tagName, string.Empty);
            XmlAttribute name = doc.CreateAttribute("Name");
            name.Value = field.FieldName;
            root.Attributes.Append(name);

            XmlNode runtime = this.CreateDotNetRuntime(doc, field.FieldRuntimeInfo, "Runtime");
            root.AppendChild(runtime);

            XmlNode instanceRuntime = this.CreateDotNetRuntime(doc, field.DerivedInstanceRuntimeInfo, "InstanceRuntime");
            root.AppendChild(instanceRuntime);

            XmlAttribute hasDefaultCtor = doc.CreateAttribute("HasDefaultConstructor");
            // bool.ToString gives "True" or "False" here, not lowercase like the other flags.
            // bool.Parse accepts both.
            hasDefaultCtor.Value = field.HasDefaultConstructor.ToString();
            root.Attributes.Append(hasDefaultCtor);

            XmlAttribute instantiateDerivedInstance = doc.CreateAttribute("RequiresInstantiation");
            instantiateDerivedInstance.Value = field.RequiresInstantiation.ToString();
            root.Attributes.Append(instantiateDerivedInstance);

            XmlAttribute isNotConcrete = doc.CreateAttribute("IsNotConcrete");
            isNotConcrete.Value = field.IsNotConcrete.ToString();
            root.Attributes.Append(isNotConcrete);

            XmlAttribute isAutogenerated = doc.CreateAttribute("IsAutogenerated");
            isAutogenerated.Value = field.IsAutogenerated.ToString();
            root.Attributes.Append(isAutogenerated);


            foreach (IPropertyField pField in field.GetAllPropertyFields()) {
                if (pField is ISimplePropertyField) {
                    // The tag name is MappableFieldType.SimpleTypeProperty.ToString(), and ParseComplexType
                    // selects "SimpleTypeProperty". The enum names must produce those tags, or
                    // nested simple fields are not read back.
                    XmlNode common = this.CreateMappableFieldNode(doc, (ISimplePropertyField)pField, MappableFieldType.SimpleTypeProperty.ToString());
                    root.AppendChild(common);
                } else if (pField is ComplexPropertyField) {
                    XmlNode common = this.CreateComplexTypeNode(doc, (IComplexPropertyField)pField, "ComplexProperty");
                    root.AppendChild(common);
                }
            }

            foreach (IMemberField mField in field.GetAllMemberFields()) {
                if (mField is ISimpleMemberField) {
                    // The double cast picks the ISimpleTypeField overload, so members get Name,
                    // Type and IsNullable but never AliasName.
                    XmlNode common = this.CreateMappableFieldNode(doc, (ISimpleTypeField)(ISimpleMemberField)mField, MappableFieldType.SimpleTypeMemberfield.ToString());
                    root.AppendChild(common);
                } else if (mField is IComplexMemberField) {
                    XmlNode common = this.CreateComplexTypeNode(doc, (IComplexMemberField)mField, "ComplexMember");
                    root.AppendChild(common);
                }
            }

            return root;
        }

        protected XmlNode CreateFieldMapping(XmlDocument doc, IFieldMapping mapping) {
            XmlNode root = doc.CreateNode(XmlNodeType.Element, "FieldMapping", string.Empty);
            XmlAttribute mappingType = doc.CreateAttribute("FieldMappingType");
            mappingType.Value = mapping.FieldMappingType.ToString();
            root.Attributes.Append(mappingType);

            XmlAttribute sFieldKey = doc.CreateAttribute("SourceFieldKey");
            sFieldKey.Value = mapping.SourceFieldKey.ToString();
            root.Attributes.Append(sFieldKey);

            XmlAttribute dFieldKey = doc.CreateAttribute("DestinationFieldKey");
            dFieldKey.Value = mapping.DestinationFieldKey.ToString();
            root.Attributes.Append(dFieldKey);

            return root;
        }

        /// <summary>
        /// AliasName is written only when it is non-empty. On load, a missing attribute comes back
        /// as an empty string through GetAttribute.
        /// </summary>
        protected XmlNode CreateMappableFieldNode(XmlDocument doc, ISimplePropertyField param, string tagName) {
            XmlNode xmlNode = this.CreateMappableFieldNode(doc, (ISimpleTypeField)param, tagName);
            if (param.AliasName != null && param.AliasName.Length > 0) {
                XmlAttribute aliasName = doc.CreateAttribute("AliasName");
                aliasName.Value = param.AliasName;
                xmlNode.Attributes.Append(aliasName);
            }
            return xmlNode;
        }

        /// <summary>
        /// The base overload has already appended Name and IsNullable. Appending the same attribute
        /// names again replaces the earlier attributes, so each appears only once.
        /// </summary>
        protected XmlNode CreateMappableFieldNode(XmlDocument doc, ISimpleTypeField param, string tagName) {
            XmlNode node = this.CreateMappableFieldNode(doc, (IMappableField)param, tagName);

            XmlAttribute name = doc.CreateAttribute("Name");
            name.Value = param.FieldName;
            node.Attributes.Append(name);

            XmlAttribute type = doc.CreateAttribute("Type");
            type.Value = param.FieldType.ToString();
            node.Attributes.Append(type);

            XmlAttribute nilable = doc.CreateAttribute("IsNullable");
            nilable.Value = ((IMappableField)param).IsNullable.ToString().ToLowerInvariant();
            node.Attributes.Append(nilable);
            return node;
        }

        protected XmlNode CreateMappableFieldNode(XmlDocument doc, IMappableField param, string tagName) {
            XmlNode node = doc.CreateNode(XmlNodeType.Element, tagName, string.Empty);

            XmlAttribute name = doc.CreateAttribute("Name");
            name.Value = param.FieldName;
            node.Attributes.Append(name);

            XmlAttribute typeName = doc.CreateAttribute("IsNullable");
            typeName.Value = param.IsNullable.ToString().ToLowerInvariant();
            node.Attributes.Append(typeName);

            XmlAttribute fieldType = doc.CreateAttribute("FieldType");
            fieldType.Value = param.MappableFieldType.ToString();
            node.Attributes.Append(fieldType);

            return node;
        }

        #region Solution Settings Helpers
        protected XmlNode CreateSolutionSettingsNode(XmlDocument doc, ISolutionSettings settings) {
            XmlNode root = doc.CreateNode(XmlNodeType.Element, "SolutionSettings", string.Empty);

            XmlAttribute name = doc.CreateAttribute("Name");
            name.Value = settings.Name;
            root.Attributes.Append(name);


            XmlNode comment = doc.CreateNode(XmlNodeType.Element, "Comments", "");
            comment.InnerText = settings.Comment;
            root.AppendChild(comment);

            XmlNode path = doc.CreateNode(XmlNodeType.Element, "SolutionPath", "");
            path.InnerText = settings.SolutionPath.FullName;
            root.AppendChild(path);

            XmlNode collection = this.CreateSettingCollectionNode(doc, settings.Projects);
            root.AppendChild(collection);

            return root;
        }

        protected XmlNode CreateSettingCollectionNode(XmlDocument doc, ISettingsCollection<IProjectSettings> collection) {
            XmlNode root = doc.CreateNode(XmlNodeType.Element, "SettingsCollection", "");
            foreach (IProjectSettings setting in collection) {
                XmlNode info = this.CreateProjectInfo(doc, setting);
                root.AppendChild(info);
            }

            return root;
        }

        protected XmlNode CreateProjectInfo(XmlDocument doc, IProjectSettings settings) {
            XmlNode root = doc.CreateNode(XmlNodeType.Element, "ProjectInfo", "");

            XmlAttribute uuid = doc.CreateAttribute("uuid");
            // A new uuid is written on every save, and ParseProjectInfo reads only Path.
            uuid.Value = Guid.NewGuid().ToString();
            root.Attributes.Append(uuid);

            XmlAttribute name = doc.CreateAttribute("Name");
            name.Value = settings.Name;
            root.Attributes.Append(name);

            XmlAttribute path = doc.CreateAttribute("Path");
            path.Value = settings.Path;
            root.Attributes.Append(path);


            return root;
        }

        protected ISolutionSettings ParseSolutionSettings(System.Xml.XPath.XPathNavigator node) {
            string name = node.GetAttribute("Name", string.Empty);

            // Comments and SolutionPath must exist. A missing node gives null and throws, and that
            // is wrapped as a StorageException by the caller.
            string comments = node.SelectSingleNode("./Comments").Value.ToString();
            string solutionPath = node.SelectSingleNode("./SolutionPath").Value;

            FileInfo path = new FileInfo(solutionPath);

            ISolutionSettings settings = new SolutionSettings(name, comments, path);
            System.Xml.XPath.XPathNodeIterator info = node.Select("./SettingsCollection/ProjectInfo");
            while (info.MoveNext()) {
                IProjectSettings project = this.ParseProjectInfo(info.Current);
                settings.Projects.AddSetting(project);
            }

            return settings;
        }


        protected IProjectSettings ParseProjectInfo(System.Xml.XPath.XPathNavigator node) {
            string path = node.GetAttribute("Path", string.Empty);

            IStorageService service = Services.ServiceManager.GetService<IStorageService>("StorageService");

            // Each listed project is loaded again from its own path through the registered
            // StorageService. A failure surfaces from the Deserialize wrapper as a
            // StorageException.
            IProjectSettings settings = service.RetrieveDatabaseProject(path);

            return settings;
        }
        #endregion


        protected void WriteToDisk(XmlDocument doc, string path) {

            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Indent = true;
            xmlWriterSettings.Encoding = System.Text.Encoding.UTF8;

            // XmlWriter.Create overwrites an existing file at path. The finally block closes the
            // writer even when writing fails.
            XmlWriter writer = XmlWriter.Create(path, xmlWriterSettings);
            try {
                // WriteContentTo writes the children of the document, so there is no
                // XmlDeclaration node of its own. The writer settings then decide the declaration
                // and the UTF-8 encoding.
                doc.WriteContentTo(writer);
                writer.Flush();
            } finally {
                writer.Close();
            }
        }
        #endregion

        #region Parse Nodes
        protected IDatabaseProjectSettings ParseDatabaseProjectSettings(System.Xml.XPath.XPathNavigator node) {
            // These lookups use absolute paths from the document root, while the rest of this
            // method goes through nonRootProjNode. Both reach the same DatabaseProjectSettings
            // element, since it is the only root type this method is called for.
            DatabaseType databaseType = (DatabaseType)Enum.Parse(typeof(DatabaseType), node.SelectSingleNode("/DatabaseProjectSettings/DatabaseType").Value);
            System.Xml.XPath.XPathNavigator nConnString = node.SelectSingleNode("/DatabaseProjectSettings/ConnectionString");
            string connectionString = nConnString == null ? string.Empty : nConnString.Value;
            System.Xml.XPath.XPathNavigator nConnName = node.SelectSingleNode("/DatabaseProjectSettings/ConnectionName");
            // The connection fields are optional and default to empty or false. DatabaseType,
            // Language and UseGenerics are required and throw when missing.
            string connectionName = nConnName == null ? string.Empty : nConnName.Value;
            System.Xml.XPath.XPathNavigator nLoadMetadata = node.SelectSingleNode("/DatabaseProjectSettings/DisableLoadingMetadataRelations");
            bool disableLoadingMetadata = nLoadMetadata == null ? false : bool.Parse(nLoadMetadata.Value);

            System.Xml.XPath.XPathNavigator nonRootProjNode = node.SelectSingleNode("./DatabaseProjectSettings");

            System.Version pVersion;
            System.Version sVersion;
            ParseVersion(nonRootProjNode.SelectSingleNode("./Version"), out pVersion, out sVersion);
            // Files written by a newer product are rejected. Older files, including ones with no
            // Version node (read as 0.0), are accepted.
            if (pVersion > this.productVersion) {
                throw new SerializationException("Invalid product version. Found='" + pVersion + "' Expected='" + this.productVersion.ToString() + "' or less");
            }

            // General Data
            string name = nonRootProjNode.GetAttribute("Name", string.Empty);
            LanguageType lang = (LanguageType)Enum.Parse(typeof(LanguageType), nonRootProjNode.GetAttribute("Language", string.Empty));

            string comment = ParseComments(nonRootProjNode);
            string nameSpace = nonRootProjNode.GetAttribute("Namespace", string.Empty);

            // Database Data
            IDllSettings dll = this.ParseDllSettings(nonRootProjNode.SelectSingleNode("./DLLSetting"));
            bool useGenerics = bool.Parse(nonRootProjNode.GetAttribute("UseGenerics", string.Empty));


            // Parse Provider IDbConnectionInfo 
            System.Xml.XPath.XPathNavigator nProvider = nonRootProjNode.SelectSingleNode("./ConnectionProvider");
            string provider = nProvider == null ? string.Empty : nProvider.Value;
            IDatabaseConnectionInfo connInfo = new DatabaseConnectionInfo();
            connInfo.ConnectionName = connectionName;
            // A missing ConnectionProvider node passes an empty provider id to the lookup.
            connInfo.ConnectionProvider = DbProviderConfigurationManager.GetDbProvider(provider);
            connInfo.ConnectionString = connectionString;
            connInfo.DatabaseType = databaseType;
            connInfo.DisableLoadMetadataRelations = disableLoadingMetadata;

            IDatabaseProjectSettings settings = new DatabaseProjectSettings(name, connInfo);
            settings.Language = lang;
            settings.Comment = comment;
            settings.NameSpace = nameSpace;
            settings.LibrarySettings = dll;
            settings.ProjectSettingsType = ProjectType.DatabaseProject;
            settings.UseGenerics = useGenerics;
            // When the schema is older, the file still loads. The project is only flagged with
            // UpdateRequired, for example a file with schema 1.0.2 when the current schema is
            // 1.0.4.
            if (sVersion < this.schemaVersion) {
                settings.UpdateRequired = true;
            }


            settings.ManagedTypeManagement = this.ParseManagedTypeSettings(nonRootProjNode.SelectSingleNode("./ManagedTypeSettings"));

            IEntityMappingCollection<IEntityMapping> mappings = new EntityMappingCollection<IEntityMapping>();
            System.Xml.XPath.XPathNodeIterator nodeIter = nonRootProjNode.Select("./MappingGroup/Mapping");
            while (nodeIter.MoveNext()) {
                IEntityMapping mapping = this.ParseMappingGroup(nodeIter.Current);
                // A null or unrecognised mapping falls through both checks and is dropped.
                if (mapping is IQueryToComplexType) {
                    settings.QueryToComplexTypeMappings.Add(mapping as IQueryToComplexType);
                } else if (mapping is IComplexTypeToQuery) {
                    settings.ComplexTypeToQueryMappings.Add(mapping as IComplexTypeToQuery);
                }
            }

            System.Xml.XPath.XPathNodeIterator classNav = nonRootProjNode.Select("./Class");
            while (classNav.MoveNext()) {
                IClassSettings classSetting = this.ParseClassSettings(classNav.Current);
                settings.ClassSettingsCollection.AddSetting(classSetting);
            }

            // This runs only after every mapping and every class has been added to settings,
            // because FindMappingById looks among the project's mappings. Moving it earlier would
            // leave methods pointing at their own parsed copies.
            FixMappingReferences(settings);

            return settings;
        }

        private void ParseVersion(System.Xml.XPath.XPathNavigator versionNavigator, out System.Version pVersion, out System.Version sVersion) {
            if (versionNavigator == null) {
                // Version not set, default initializer. This indicates that it is very old AlletoService project
                pVersion = new System.Version();
                sVersion = new System.Version();
            } else {
                System.Xml.XPath.XPathNavigator nProductVer = versionNavigator.SelectSingleNode("./ProductVersion");
                System.Xml.XPath.XPathNavigator nSchemaVer = versionNavigator.SelectSingleNode("./SchemaVersion");

                // new Version(string) throws when the text is not a valid version string. A
                // present but malformed node is not defaulted.
                pVersion = nProductVer == null ? new System.Version() : new System.Version(nProductVer.Value);
                sVersion = nSchemaVer == null ? new System.Version() : new System.Version(nSchemaVer.Value);
            }
        }

        private void FixMappingReferences(IProjectSettings projectSettings) {
            foreach (IClassSettings cSetting in projectSettings.ClassSettingsCollection) {
                foreach (IMethodSettings mSetting in cSetting.Methods) {
                    // Only IdField.Value of the old reference is used here. Whatever
                    // FindMappingById returns for an id it does not know becomes the method's
                    // reference.
                    mSetting.MappingReference = projectSettings.FindMappingById(mSetting.MappingReference.IdField.Value);
                }
            }
        }

        private string ParseComments(System.Xml.XPath.XPathNavigator parent) {
            System.Xml.XPath.XPathNavigator nComments = parent.SelectSingleNode("./Comments");
            if (nComments != null) {
                return nComments.Value;
            }
            return string.Empty;
        }
        private IClassSettings ParseClassSettings(System.Xml.XPath.XPathNavigator classNavigator) {
            string name = classNavigator.GetAttribute("Name", string.Empty);
            string ns = classNavigator.GetAttribute("Namespace", string.Empty);
            string comment = this.ParseComments(classNavigator);

            ICodeFileSettings codeFile = this.ParseCodeFileSettings(classNavigator.SelectSingleNode("./CodeFileSettings"));

            IClassSettings settings = new ClassSettings(name, comment, ns, codeFile);
            System.Xml.XPath.XPathNodeIterator methodIter = classNavigator.Select("./Method");

            while (methodIter.MoveNext()) {
                IMethodSettings mSetting = this.ParseMethodSettings(methodIter.Current);
                settings.Methods.AddSetting(mSetting);
            }

            return settings;
        }
        private ICodeFileSettings ParseCodeFileSettings(System.Xml.XPath.XPathNavigator cfsNavigator) {
            CodeFileSettings settings = new CodeFileSettings();
            // A class without CodeFileSettings gets default settings instead of null. The
            // serializer never writes this node, so saved files always take this path.
            if (cfsNavigator == null) {
                return settings;
            }

            settings.Name = cfsNavigator.GetAttribute("Name", string.Empty);
            settings.Comment = this.ParseComments(cfsNavigator);
            settings.FileSubscript = cfsNavigator.GetAttribute("FileSubscript", string.Empty);
            settings.ReadOnly = bool.Parse(cfsNavigator.GetAttribute("IsReadOnly", string.Empty));

            // The disk name is Name plus "." plus FileSubscript, relative to the current
            // directory. For example, Name "Orders" and FileSubscript "cs" give Orders.cs.
            FileInfo cfsDiskAtt = new FileInfo(settings.Name + "." + settings.FileSubscript);
            settings.CodeFileDiskAttribute = cfsDiskAtt;

            return settings;
        }

        private IManagedTypeSettings ParseManagedTypeSettings(System.Xml.XPath.XPathNavigator managedTypesNavigator) {

            IManagedTypeSettings settings = new ManagedTypeSettings();


            string name = managedTypesNavigator.GetAttribute("Namespace", string.Empty);
            settings.Namespace = name;

            string idStr = managedTypesNavigator.GetAttribute("Id", string.Empty);
            // Files without an Id get a new GUID on each load, so the types-library ID is stable
            // only once the file has been saved again.
            settings.ID = string.IsNullOrEmpty(idStr) ? Guid.NewGuid() : new Guid(idStr);

            IDllSettings dll = this.ParseDllSettings(managedTypesNavigator.SelectSingleNode("./DLLSetting"));
            settings.TypesLibrary = dll;

            return settings;
        }

        private IMethodSettings ParseMethodSettings(System.Xml.XPath.XPathNavigator methodNavigator) {
            string mappingId = methodNavigator.GetAttribute("MappingId", string.Empty);
            string name = methodNavigator.GetAttribute("Name", string.Empty);
            string region = methodNavigator.GetAttribute("Region", string.Empty);
            bool isStatic = bool.Parse(methodNavigator.GetAttribute("IsStatic", string.Empty));
            string comment = this.ParseComments(methodNavigator);
            
            // The mapping is looked up relative to the method node by going up two levels, which
            // matches the Method > Class > project nesting that CreateProjectSettingsNode writes.
            // The id is spliced into the XPath between single quotes, so an id that contains a
            // quote would break the expression.
            System.Xml.XPath.XPathNavigator mappingNav = methodNavigator.SelectSingleNode("../../MappingGroup/Mapping[@id='" + mappingId + "']");
            if (mappingNav == null) {
            	throw new Exception("Unable to find Mapping with id " + mappingId);
			} 
            // This parses the mapping a second time, separately from the pass over MappingGroup in
            // ParseDatabaseProjectSettings. The method therefore holds its own copy until
            // FixMappingReferences swaps it for the project's instance by id.
            IEntityMapping mapping = this.ParseMappingGroup(mappingNav);

            IReturnTypeSettings rSetting = this.ParseReturnTypeSettings(methodNavigator.SelectSingleNode("./ReturnTypeSettings"));


            IMethodSettings settings = new MethodSettings(comment, name, region, isStatic, mapping, rSetting);
            return settings;
        }
        
        private IReturnTypeSettings ParseReturnTypeSettings(System.Xml.XPath.XPathNavigator rtsNavigator) {
            // rtsNavigator is used without a null check, so ReturnTypeSettings must be present.
            // The writer always emits it, even when it is empty.
            string name = rtsNavigator.GetAttribute("Name", string.Empty);

            System.Xml.XPath.XPathNavigator rtsNode = rtsNavigator.SelectSingleNode("./ReturnType");
            // An empty ReturnTypeSettings (written for a null return type) has no ReturnType
            // child, so this returns null and the round trip holds.
            if (rtsNode != null) {
                string rtAsm = rtsNode.GetAttribute("Assembly", string.Empty);
                string rtCls = rtsNode.GetAttribute("ClassName", string.Empty);
                 
                IDotNetRuntime rt = new DotNetRuntime(rtAsm, rtCls);


                string comment = this.ParseComments(rtsNavigator);
                
                return new ReturnTypeSettings(name, comment, rt);
            } else {
                return null;
            }
        }

        private IParameterField ParseQueryParameter(System.Xml.XPath.XPathNavigator paramNavigator) {

            string name = paramNavigator.GetAttribute("Name", string.Empty);
            string delimiter = paramNavigator.GetAttribute("Delimiter", string.Empty);
            bool isNullable = bool.Parse(paramNavigator.GetAttribute("IsNullable", string.Empty));
            int orderIndex = int.Parse(paramNavigator.GetAttribute("OrderIndex", string.Empty));
            BasicType type = ConvertToBasicType(paramNavigator.GetAttribute("Type", string.Empty));
            MappableFieldType mType = (MappableFieldType)Enum.Parse(typeof(MappableFieldType), paramNavigator.GetAttribute("FieldType", string.Empty));

            IParameterField field = new DatabaseParameterField(name, type, isNullable, orderIndex, delimiter);
            field.MappableFieldType = mType;
            return field;
        }
        
        private IDllSettings ParseDllSettings(System.Xml.XPath.XPathNavigator node) {
            string name = node.GetAttribute("Name", string.Empty);
            bool debug = bool.Parse(node.GetAttribute("GenerateDebugSymbols", string.Empty));
 
            // TwoZero is the value used when the attribute is absent. A present but unknown name
            // makes Enum.Parse throw.
            VsOutputVersion outVersion = VsOutputVersion.TwoZero;

            // Backwards compatibility, older files have no VsOutputVersion attribute
            string outVersionString = node.GetAttribute("VsOutputVersion", string.Empty);
            if (!string.IsNullOrEmpty(outVersionString)) {
                outVersion = (VsOutputVersion)Enum.Parse(typeof(VsOutputVersion), outVersionString);
            }

            string comment = this.ParseComments(node);

            System.Xml.XPath.XPathNodeIterator refIter = node.Select("./Reference/Include");
            // refIter.Count is taken before iterating, and CurrentPosition is 1-based, so the
            // first Include lands in slot 0. With three Include nodes the array has length 3 and
            // the positions 1, 2 and 3 fill slots 0, 1 and 2.
            string[] refer = new string[refIter.Count];
            while (refIter.MoveNext()) {
                refer[refIter.CurrentPosition - 1] = refIter.Current.Value;
            }

            IDllSettings dll = new DllSettings(refer, debug, name, comment);
            dll.VsOutputVersion = outVersion;

            return dll;
        }

        private IEntityMapping ParseMappingGroup(System.Xml.XPath.XPathNavigator mappingNavigator) {
            string mappingId = mappingNavigator.GetAttribute("id", string.Empty);
            string mappingName = mappingNavigator.GetAttribute("mappingName", string.Empty);
            // The mapping type is parsed case-insensitively, unlike the other enums in this file.
            // Any type other than the two handled here makes the method return null.
            EntityMappingType mappingType = (EntityMappingType)Enum.Parse(typeof(EntityMappingType), mappingNavigator.GetAttribute("mappingType", string.Empty), true);
            if (mappingType == Common.Types.EntityMappingType.QueryToType) {
                // SOURCE_QUERY
                System.Xml.XPath.XPathNavigator sourceQueryNav = mappingNavigator.SelectSingleNode("./SourceEntity/Query");
                string aString = sourceQueryNav.GetAttribute("QueryType", string.Empty);
                QueryType qType = (QueryType)Enum.Parse(typeof(QueryType), aString);

                string sourceQueryText = mappingNavigator.SelectSingleNode("./SourceEntity/Query/QueryText").Value;
                IMappableFieldCollection<IDatabaseParameterField> sourceToQueryParameterField = new MappableFieldCollection<IDatabaseParameterField>();


                System.Xml.XPath.XPathNodeIterator nNav = mappingNavigator.Select("./SourceEntity/Query/QueryParameter");
                while (nNav.MoveNext()) {
                    string paramName = nNav.Current.GetAttribute("Name", string.Empty);
                    string delimmiter = nNav.Current.GetAttribute("Delimiter", string.Empty);
                    int index = int.Parse(nNav.Current.GetAttribute("OrderIndex", string.Empty));
                    BasicType bType = this.ConvertToBasicType(nNav.Current.GetAttribute("Type", string.Empty));
                    bool isNullable = bool.Parse(nNav.Current.GetAttribute("IsNullable", string.Empty));

                    sourceToQueryParameterField.Add(new DatabaseParameterField(paramName, bType, isNullable, index, delimmiter));
                }
                IMappableFieldCollection<IColumnField> sourceToQueryColumnField = new MappableFieldCollection<IColumnField>();


                nNav = mappingNavigator.Select("./SourceEntity/Query/Column");
                if (nNav != null) {
                    while (nNav.MoveNext()) {
                        string colName = nNav.Current.GetAttribute("Name", string.Empty);
                        BasicType bType = this.ConvertToBasicType(nNav.Current.GetAttribute("Type", string.Empty));
                        bool isNullable = bool.Parse(nNav.Current.GetAttribute("IsNullable", string.Empty));
                        sourceToQueryColumnField.Add(new ColumnField(colName, bType, isNullable));
                    }
                }

                IQueryEntity sourceQuery = new QueryEntity(sourceQueryText, sourceToQueryColumnField, sourceToQueryParameterField);
                sourceQuery.QueryType = qType;


                // DESTINATION_COMPLEX_TYPE
                System.Xml.XPath.XPathNavigator destinationTypeNav = mappingNavigator.SelectSingleNode("./DestinationEntity/TypeEntity/Type");
                IComplexTypeField destinationComplexType = this.ParseComplexType(destinationTypeNav, null);

                // Field mappings are split by the FieldMappingType attribute value. The strings
                // here must match the enum names that CreateFieldMapping writes.
                System.Xml.XPath.XPathNodeIterator queryColumnToMemberNav = mappingNavigator.Select("./FieldMappingGroup/FieldMapping[@FieldMappingType='QueryColumnToSimpleTypeMember']");
                IFieldMappingsCollection<IColumnToSimpleMember> queryColumnToMemberCollection = this.ParseColumnToSimpleMemberCollection(queryColumnToMemberNav, sourceQuery, destinationComplexType);

                System.Xml.XPath.XPathNodeIterator queryColumnToPropertyNav = mappingNavigator.Select("./FieldMappingGroup/FieldMapping[@FieldMappingType='QueryColumnToSimpleTypeProperty']");
                IFieldMappingsCollection<IColumnToSimpleProperty> queryColumnToPropertyCollection = this.ParseColumnToSimplePropertyCollection(queryColumnToPropertyNav, sourceQuery, destinationComplexType);


                IQueryToComplexType queryToComplexType = new QueryToComplexType(mappingName, sourceQuery, destinationComplexType, queryColumnToMemberCollection, queryColumnToPropertyCollection);
                queryToComplexType.IdField.Value = mappingId;
                return queryToComplexType;

            } else if (mappingType == Common.Types.EntityMappingType.TypeToQuery) {
                // DESTINATION_QUERY
                System.Xml.XPath.XPathNavigator destQueryNav = mappingNavigator.SelectSingleNode("./DestinationEntity/Query");
                string aString = destQueryNav.GetAttribute("QueryType", string.Empty);
                QueryType qType = (QueryType)Enum.Parse(typeof(QueryType), aString);

                string queryText = mappingNavigator.SelectSingleNode("./DestinationEntity/Query/QueryText").Value;
                IMappableFieldCollection<IDatabaseParameterField> paramFields = new MappableFieldCollection<IDatabaseParameterField>();


                System.Xml.XPath.XPathNodeIterator nNav = mappingNavigator.Select("./DestinationEntity/Query/QueryParameter");
                while (nNav.MoveNext()) {
                    string paramName = nNav.Current.GetAttribute("Name", string.Empty);
                    string delimmiter = nNav.Current.GetAttribute("Delimiter", string.Empty);
                    int index = int.Parse(nNav.Current.GetAttribute("OrderIndex", string.Empty));
                    BasicType bType = this.ConvertToBasicType(nNav.Current.GetAttribute("Type", string.Empty));
                    bool isNullable = bool.Parse(nNav.Current.GetAttribute("IsNullable", string.Empty));

                    paramFields.Add( new DatabaseParameterField(paramName, bType, isNullable, index, delimmiter));
                }
                IMappableFieldCollection<IColumnField> columns = new MappableFieldCollection<IColumnField>();


                nNav = mappingNavigator.Select("./DestinationEntity/Query/Column");
                while (nNav.MoveNext()) {
                    string colName = nNav.Current.GetAttribute("Name", string.Empty);
                    BasicType bType = this.ConvertToBasicType(nNav.Current.GetAttribute("Type", string.Empty));
                    bool isNullable = bool.Parse(nNav.Current.GetAttribute("IsNullable", string.Empty));
                    columns.Add( new ColumnField(colName, bType, isNullable));
                }
                IQueryEntity destQuery = new QueryEntity(queryText, columns, paramFields);
                destQuery.QueryType = qType;


                // SOURCE_COMPLEX_TYPE
                System.Xml.XPath.XPathNavigator sourceTypeNav = mappingNavigator.SelectSingleNode("./SourceEntity/TypeEntity/Type");
                IComplexTypeField srcComplexType = this.ParseComplexType(sourceTypeNav, null);

                System.Xml.XPath.XPathNodeIterator memberToQTypeNav = mappingNavigator.Select("./FieldMappingGroup/FieldMapping[@FieldMappingType='MemberToQueryParameter']");
                IFieldMappingsCollection<ISimpleMemberToDatabaseParameter> memberToQTypeCollection = this.ParseSimpleMemberToColumnCollection(memberToQTypeNav, destQuery, srcComplexType);

                System.Xml.XPath.XPathNodeIterator propToQTypeNav = mappingNavigator.Select("./FieldMappingGroup/FieldMapping[@FieldMappingType='PropertyToQueryParameter']");
                IFieldMappingsCollection<ISimplePropertyToDatabaseParameter> propToQTypeCollection = this.ParseSimplePropertyToColumnCollection(propToQTypeNav, destQuery, srcComplexType);


                // Property mappings are passed before member mappings here. QueryToComplexType
                // takes them in the opposite order.
                IComplexTypeToQuery complexTypeToQuery = new ComplexTypeToQuery(mappingName, destQuery, srcComplexType, propToQTypeCollection, memberToQTypeCollection);
                complexTypeToQuery.IdField.Value = mappingId;
                return complexTypeToQuery;
            }
            return null;
        }

        protected IFieldMappingsCollection<IColumnToSimpleProperty> ParseColumnToSimplePropertyCollection(System.Xml.XPath.XPathNodeIterator iterator, IQueryEntity sourceQuery, IComplexTypeField aDestinationComplexType) {
            IFieldMappingsCollection<IColumnToSimpleProperty> collection = new FieldMappingsCollection<IColumnToSimpleProperty>();
            while (iterator.MoveNext()) {
                string sourceKey = iterator.Current.GetAttribute("SourceFieldKey", string.Empty);
                string destinationKey = iterator.Current.GetAttribute("DestinationFieldKey", string.Empty);
                ColumnToSimpleProperty mapping = new ColumnToSimpleProperty(sourceKey, destinationKey);
                // Keys are resolved against the entities parsed just above. A column name or path
                // that is not found leaves the matching field null, or not of the expected kind
                // after the 'as' cast, and the mapping is still added.
                mapping.SourceColumnField = sourceQuery.FindColumnFieldByName(sourceKey);
                mapping.DestinationPropertyField = (aDestinationComplexType.FindFieldByPath(destinationKey) as ISimplePropertyField);
                collection.AddFieldMapping(mapping);
            }
            return collection;
        }


        protected IFieldMappingsCollection<IColumnToSimpleMember> ParseColumnToSimpleMemberCollection(System.Xml.XPath.XPathNodeIterator iterator, IQueryEntity sourceQuery, IComplexTypeField aDestinationComplexType) {
            IFieldMappingsCollection<IColumnToSimpleMember> collection = new FieldMappingsCollection<IColumnToSimpleMember>();
            while (iterator.MoveNext()) {
                string sourceKey = iterator.Current.GetAttribute("SourceFieldKey", string.Empty);
                string destinationKey = iterator.Current.GetAttribute("DestinationFieldKey", string.Empty);
                ColumnToSimpleMember mapping = new ColumnToSimpleMember(sourceKey, destinationKey);
                mapping.SourceColumnField = sourceQuery.FindColumnFieldByName(sourceKey);
                mapping.DestinationMemberField = (aDestinationComplexType.FindFieldByPath(destinationKey) as ISimpleMemberField);
                collection.AddFieldMapping(mapping);
            }
            return collection;
        }

        protected IFieldMappingsCollection<ISimpleMemberToDatabaseParameter> ParseSimpleMemberToColumnCollection(System.Xml.XPath.XPathNodeIterator iterator, IQueryEntity query, IComplexTypeField source) {
            IFieldMappingsCollection<ISimpleMemberToDatabaseParameter> collection = new FieldMappingsCollection<ISimpleMemberToDatabaseParameter>();
            while (iterator.MoveNext()) {
                string sourceKey = iterator.Current.GetAttribute("SourceFieldKey", string.Empty);
                string destinationKey = iterator.Current.GetAttribute("DestinationFieldKey", string.Empty);
                SimpleMemberToDatabaseParameter mapping = new SimpleMemberToDatabaseParameter(sourceKey, destinationKey);
                mapping.SourceMember = (source.FindFieldByPath(sourceKey) as ISimpleMemberField);
                mapping.DestinationParameter = query.FindDatabaseParameterFieldByName(destinationKey);
                collection.AddFieldMapping(mapping);
            }
            return collection;
        }

        protected IFieldMappingsCollection<ISimplePropertyToDatabaseParameter> ParseSimplePropertyToColumnCollection(System.Xml.XPath.XPathNodeIterator iterator, IQueryEntity query, IComplexTypeField source) {
            IFieldMappingsCollection<ISimplePropertyToDatabaseParameter> collection = new FieldMappingsCollection<ISimplePropertyToDatabaseParameter>();
            while (iterator.MoveNext()) {
                string sourceKey = iterator.Current.GetAttribute("SourceFieldKey", string.Empty);
                string destinationKey = iterator.Current.GetAttribute("DestinationFieldKey", string.Empty);
                SimplePropertyToDatabaseParameter mapping = new SimplePropertyToDatabaseParameter(sourceKey, destinationKey);
                mapping.SourceProperty = (source.FindFieldByPath(sourceKey) as ISimplePropertyField);
                mapping.DestinationParameter = query.FindDatabaseParameterFieldByName(destinationKey);
                collection.AddFieldMapping(mapping);
            }
            return collection;
        }

        private DotNetRuntime ParseRuntime(System.Xml.XPath.XPathNavigator runtimeNavigator) {
            if (runtimeNavigator == null) {
                return null;
            }

            string asm = runtimeNavigator.GetAttribute("Assembly", string.Empty);
            string cls = runtimeNavigator.GetAttribute("ClassName", string.Empty);
            return new DotNetRuntime(asm, cls);
        }


        protected IComplexTypeField ParseComplexType(System.Xml.XPath.XPathNavigator typeNavigator, IComplexTypeField parent) {
            string name = typeNavigator.GetAttribute("Name", string.Empty);
            IComplexTypeField complexTypeField = new ComplexTypeField(name, parent);

            bool defaultCtor = false;
            // Optional attribute. Files that lack it load with false, and the same default applies
            // to RequiresInstantiation, IsNotConcrete and IsAutogenerated below.
            string aDefaultCtor = typeNavigator.GetAttribute("HasDefaultConstructor", string.Empty);
            if (!string.IsNullOrEmpty(aDefaultCtor)) {
                defaultCtor = bool.Parse(typeNavigator.GetAttribute("HasDefaultConstructor", string.Empty));
            }

            bool requiresInstantiation = false;
            string asInst = typeNavigator.GetAttribute("RequiresInstantiation", string.Empty);
            if (!string.IsNullOrEmpty(asInst)) {
                requiresInstantiation = bool.Parse(typeNavigator.GetAttribute("RequiresInstantiation", string.Empty));
            }

            // new attributes
            bool isNC = false;
            DotNetRuntime dotNetInfo = this.ParseRuntime(typeNavigator.SelectSingleNode("./Runtime"));

            complexTypeField.FieldRuntimeInfo = dotNetInfo;

            complexTypeField.RequiresInstantiation = requiresInstantiation;
            complexTypeField.HasDefaultConstructor = defaultCtor;
            
            string aIsNotConcrete = typeNavigator.GetAttribute("IsNotConcrete", string.Empty);
            if (!string.IsNullOrEmpty(aIsNotConcrete)) {
                isNC = bool.Parse(aIsNotConcrete);
            }
            complexTypeField.IsNotConcrete = isNC;

            bool isAutogenerated = false;
            string aIsAutogenerated = typeNavigator.GetAttribute("IsAutogenerated", string.Empty);
            if (!string.IsNullOrEmpty(aIsAutogenerated)) {
                isAutogenerated = bool.Parse(aIsAutogenerated);
            }
            complexTypeField.IsAutogenerated = isAutogenerated;

            // End new attributes

            System.Xml.XPath.XPathNavigator instNav = typeNavigator.SelectSingleNode("./InstanceRuntime");
            DotNetRuntime derivedRT  =null;
            if (instNav != null) {
                string derivedAsm = instNav.GetAttribute("Assembly", string.Empty);
                string derivedCls = instNav.GetAttribute("ClassName", string.Empty);

                derivedRT = new DotNetRuntime(derivedAsm, derivedCls);
            }
            complexTypeField.DerivedInstanceRuntimeInfo = derivedRT;


            // Simple Types
            System.Xml.XPath.XPathNodeIterator members = typeNavigator.Select("./SimpleTypeMemberfield");
            if (members != null) {
                while (members.MoveNext()) {
                    string membName = members.Current.GetAttribute("Name", string.Empty);
                    BasicType mt = this.ConvertToBasicType(members.Current.GetAttribute("Type", string.Empty));
                    bool isNil = bool.Parse(members.Current.GetAttribute("IsNullable", string.Empty));
                    complexTypeField.AddMemberField(new SimpleMemberField(membName, mt, isNil));
                }
            }

            System.Xml.XPath.XPathNodeIterator properties = typeNavigator.Select("./SimpleTypeProperty");
            // The guard tests members, not properties. Select never returns null, so both loops
            // always run.
            if (members != null) {
                while (properties.MoveNext()) {
                    string membName = properties.Current.GetAttribute("Name", string.Empty);
                    BasicType mt = this.ConvertToBasicType(properties.Current.GetAttribute("Type", string.Empty));
                    bool isNil = bool.Parse(properties.Current.GetAttribute("IsNullable", string.Empty));
                    string aliasName = properties.Current.GetAttribute("AliasName", string.Empty);
                    complexTypeField.AddPropertyField(new SimplePropertyField(membName, mt, isNil, null, aliasName));
                }
            }
            

            // ComplexTypes
            System.Xml.XPath.XPathNodeIterator nestedProps = typeNavigator.Select("./ComplexProperty");
            IComplexTypeField cType;
            IComplexPropertyField prop;
            if (nestedProps != null) {
                while (nestedProps.MoveNext()) {
                    cType = this.ParseComplexType(nestedProps.Current, complexTypeField);                    
                    // cType is parsed with complexTypeField as its parent, and the field stored on
                    // complexTypeField is a new ComplexPropertyField built from cType's
                    // collections, under the same parent.
                    prop = new ComplexPropertyField(cType.FieldName, new FieldCollection<IPropertyField>(cType.GetAllPropertyFields()), new FieldCollection<IMemberField>(cType.GetAllMemberFields()), cType.FieldRuntimeInfo, complexTypeField, cType.IsNotConcrete);
                    prop.DerivedInstanceRuntimeInfo = cType.DerivedInstanceRuntimeInfo;
                    prop.RequiresInstantiation = cType.RequiresInstantiation;
                    prop.HasDefaultConstructor = cType.HasDefaultConstructor;
                    complexTypeField.AddPropertyField(prop);
                }
            }


            // ComplexMembers
            System.Xml.XPath.XPathNodeIterator nestedMembers = typeNavigator.Select("./ComplexMember");
            if (nestedMembers != null) {
                while (nestedMembers.MoveNext()) {
                    cType = this.ParseComplexType(nestedMembers.Current, complexTypeField);
                    // The same rebuild as for complex properties. The member field takes cType's
                    // property and member collections, runtime info and flags, but IsAutogenerated
                    // is not copied.
                    IComplexMemberField memb = new ComplexMemberField(cType.FieldName, new FieldCollection<IPropertyField>(cType.GetAllPropertyFields()), new FieldCollection<IMemberField>(cType.GetAllMemberFields()), cType.FieldRuntimeInfo, complexTypeField, cType.IsNotConcrete);
                    memb.DerivedInstanceRuntimeInfo = cType.DerivedInstanceRuntimeInfo;
                    memb.RequiresInstantiation = cType.RequiresInstantiation;
                    memb.HasDefaultConstructor = cType.HasDefaultConstructor;
                    complexTypeField.AddMemberField(memb);
                }
            }

            return complexTypeField;
        }

        protected BasicType ConvertToBasicType(string typeAsString) {
            return (BasicType)Enum.Parse(typeof(BasicType), typeAsString);
        }
        #endregion
        #endregion
    }
}
