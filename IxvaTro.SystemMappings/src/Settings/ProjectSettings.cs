/*
 * Holds the settings of one project: its library settings, type, language, namespace, file path
 * and a collection of class settings, each with its methods. Most members are plain properties.
 * The rest search the class collection, or the mapping array from GetAllMappings, and return the
 * first match or null. GetMappings joins the two by resolving each method's mapping reference
 * through FindMappingById. Output and Bin folder paths come from the directory of Path, and
 * equality compares summed hash codes of part of the settings.
 */
using System;
using System.IO;
using IxvaTro.SystemMappings;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Collections;
using IxvaTro.SystemMappings.Collections.Interfaces;
using IxvaTro.SystemMappings.Mapping;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.EnterpriseTranformationServer.Data.Fields;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Common;
using Common.Types;
using Common.Interfaces;
namespace IxvaTro.SystemMappings.Settings
{
    [Serializable()]
    public class ProjectSettings : Settings, IProjectSettings
    {
        private IDllSettings librarySettings;
        private ProjectType projectType = ProjectType.None;
        private string path;
        private string nameSpace;
        /// <summary>
        /// Initialised to true, but both constructors run CopyMembers, which overwrites it; the
        /// parameterless constructor passes false.
        /// </summary>
        private bool useGenerics = true;
        private Common.Types.LanguageType languageType;
        private IManagedTypeSettings managedTypeSettings;
        private bool isProjectModified;
        private bool isProjectBuildDirty;
       
        /// <summary>
        /// Defaults: empty name, comment, namespace and path, a fresh DllSettings, no project type,
        /// undefined language and generics off.
        /// </summary>
        protected ProjectSettings() :
            this(string.Empty, string.Empty, new DllSettings(), 
                ProjectType.None, LanguageType.NotDefined, string.Empty, false, string.Empty)
        {}

        /// <summary>
        /// Created by its initialiser before any constructor body runs, and never replaced, since
        /// ClassSettingsCollection has no setter.
        /// </summary>
        private ISettingsCollection<IClassSettings> classSettingsCollection = new SettingsCollection<IClassSettings>();

        protected ProjectSettings(string aName, string aComment, IDllSettings alibrarySettings, ProjectType aType,
            LanguageType aLanguageType, string aNameSpace, bool useGen, string apath) :
            base(aName, aComment)
        {
            // UpdateRequired starts false; the other state is assigned through the public setters
            // in CopyMembers.
            UpdateRequired = false;
            CopyMembers(alibrarySettings, aType, aLanguageType, aNameSpace, useGen, apath);
        }

        /// <summary>
        /// Protected, so a derived class can call it again to reassign these values after
        /// construction.
        /// </summary>
        protected void CopyMembers(IDllSettings alibrarySettings, ProjectType aType,
            LanguageType aLanguageType, string aNameSpace, bool useGenerics, string aPath)
        {
            LibrarySettings = alibrarySettings;
            ProjectSettingsType = aType;
            NameSpace = aNameSpace;
            UseGenerics = useGenerics;
            Language = aLanguageType;
            Path = aPath;
        }

        /// <summary>
        /// Adds the hashes of the library settings, namespace, class collection and UseGenerics to
        /// the base hash. Path, Language and ProjectSettingsType take no part, so projects
        /// differing only in those give the same value.
        /// </summary>
        public override int GetHashCode()
        {
            int returnHashCode = 0;
            if (LibrarySettings != null) returnHashCode += LibrarySettings.GetHashCode();
            if (NameSpace != null) returnHashCode += NameSpace.GetHashCode();
            if (ClassSettingsCollection != null) returnHashCode += ClassSettingsCollection.GetHashCode();
            returnHashCode += UseGenerics.GetHashCode();
            return base.GetHashCode() + returnHashCode;
        }

        #region IProjectSettings Members
        /// <summary>
        /// Accepts only IProjectSettings instances and defers to the hash-code comparison in
        /// Equals(IProjectSettings).
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            IProjectSettings other = obj as IProjectSettings;
            if (other == null) return false;
            return Equals(other);
        }

        public IDllSettings LibrarySettings
        {
            get { return librarySettings; }
            set { librarySettings = value; }
        }

        public ISettingsCollection<IClassSettings> ClassSettingsCollection
        {
            get { return classSettingsCollection; }
        }

        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        public bool IsProjectModified
        {
            get { return isProjectModified; }
            set { isProjectModified = value; }
        }
        public bool IsProjectBuildDirty
        {
            get { return isProjectBuildDirty; }
            set { isProjectBuildDirty = value; }
        }

        #endregion

        #region IEquatable<IProjectSettings> Members

        /// <summary>
        /// Two settings objects are equal when their hash codes match, which also depends on how
        /// the other object computes its hash.
        /// </summary>
        public bool Equals(IProjectSettings other)
        {
            if (other == null) return false;

            return GetHashCode() == other.GetHashCode();
        }

        #endregion

        #region IProjectSettings Members


        public ProjectType ProjectSettingsType
        {
            get { return projectType; }
            set { projectType = value; }
        }

        public string NameSpace
        {
            get { return nameSpace; }
            set { nameSpace = value; }
        }

        public bool UseGenerics
        {
            get { return useGenerics; }
            set { useGenerics = value; }
        }

        public LanguageType Language
        {
            get { return languageType; }
            set { languageType = value; }
        }

        /// <summary>
        /// The base has no mappings and returns null; FindMappingByName and FindMappingById read
        /// whatever array an override returns.
        /// </summary>
        public virtual IEntityMapping[] GetAllMappings()
        {
            return null;
        }

        /// <summary>
        /// Produces one entry per method of c, in method order, each found through the method's
        /// mapping reference id. Whatever FindMappingById returns, including null when nothing
        /// matches, is passed to Add.
        /// </summary>
        public virtual IEntityMappingCollection<IEntityMapping> GetMappings(IClassSettings c)
        {
            IEntityMappingCollection<IEntityMapping> retValue = new EntityMappingCollection<IEntityMapping>();
            foreach (IMethodSettings m in c.Methods)
            {
                IEntityMapping mapping = FindMappingById(m.MappingReference.IdField.Value);
                retValue.Add(mapping);
            }
            return retValue;
        }

        /// <summary>
        /// Compares the full disk path of each class's code file with filePath, ignoring case under
        /// the invariant culture. Classes without code file settings or a disk attribute are
        /// skipped, and any exception during the search yields null.
        /// </summary>
        public IClassSettings FindClassSettingByClassFile(string filePath)
        {
            try
            {
                foreach (IClassSettings c in ClassSettingsCollection)
                {
                    if (c.ClassCodeFileSettings != null && c.ClassCodeFileSettings.CodeFileDiskAttribute != null)
                    {
                        if (c.ClassCodeFileSettings.CodeFileDiskAttribute.FullName.Equals(filePath, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return c;
                        }
                    }
                }
                return null;
            }
            catch { return null;  }
        }

        /// <summary>
        /// Uses string.Equals, which is ordinal and case-sensitive; the first class in collection
        /// order wins.
        /// </summary>
        public IClassSettings FindClassSettingByName(string fullname)
        {
            foreach (IClassSettings c in ClassSettingsCollection)
            {
                if (c.Name.Equals(fullname)) return c;
            }
            return null;
        }

        /// <summary>
        /// Returns the class that owns the first method found by each class's own method-collection
        /// lookup.
        /// </summary>
        public IClassSettings FindClassSettingByMethodName(string methodName)
        {
            foreach (IClassSettings c in ClassSettingsCollection)
            {
                IMethodSettings m = c.Methods.FindSettingByName(methodName);
                if (m != null) return c;
            }
            return null;
        }

        public IClassSettings FindClassSettingById(FieldID id)
        {
            foreach (IClassSettings c in ClassSettingsCollection)
            {
                Guid g = c.ID;
                if (g.Equals(id)) return c;
            }
            return null;
        }

        public IEntityMapping FindMappingByName(string mappingName)
        {
            IEntityMapping[] mappings = GetAllMappings();
            for (int idx = 0; idx < mappings.Length; idx++)
            {
                IEntityMapping aMapping = mappings[idx];
                if (aMapping.FieldName.Equals(mappingName))
                {
                    return aMapping;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares each mapping's IdField value with Id and returns the first match.
        /// </summary>
        public IEntityMapping FindMappingById(string Id)
        {
            IEntityMapping[] mappings = GetAllMappings();
            for (int idx = 0; idx < mappings.Length; idx++)
            {
                IEntityMapping aMapping = mappings[idx];
                if (aMapping.IdField.Value.Equals(Id))
                {
                    return aMapping;
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the Output folder next to the project file. For Path C:\Proj\p.xml the directory
        /// is C:\Proj and the result is C:\Proj\Output. For C:\p.xml the directory C:\ already ends
        /// in a backslash, so the result is C:\Output.
        /// </summary>
        public string OutputPath
        {
            get
            {
                System.IO.FileInfo file = new System.IO.FileInfo(this.Path);
                string outFolder = file.DirectoryName;
                if (outFolder.EndsWith("\\"))
                {
                    return outFolder + "Output";
                }
                else
                {
                    return outFolder + "\\" + "Output";
                }
            }
        }

        /// <summary>
        /// Built the same way as OutputPath, with Bin as the folder name.
        /// </summary>
        public string BinPath
        {
            get
            {
                System.IO.FileInfo file = new System.IO.FileInfo(this.Path);
                string outFolder = file.DirectoryName;
                if (outFolder.EndsWith("\\"))
                {
                    return outFolder + "Bin";
                }
                else
                {
                    return outFolder + "\\" + "Bin";
                }
            }
        }

        /// <summary>
        /// Searches every method of every class, in collection order, for one whose mapping
        /// reference id equals aMappingId.
        /// </summary>
        public IMethodSettings FindMethodForMapping(string aMappingId)
        {
            foreach (IClassSettings aClassSetting in ClassSettingsCollection)
            {
                foreach (IMethodSettings aMethod in aClassSetting.Methods)
                {
                    if (aMethod.MappingReference.IdField.Value.Equals(aMappingId))
                        return aMethod;
                }
            }
            return null;
        }

        /// <summary>
        /// Method names are compared ordinally across all classes, so if several classes have a
        /// method with that name, the one met first is returned.
        /// </summary>
        public IMethodSettings FindMethodByName(string aMethodName)
        {
            foreach (IClassSettings aClassSetting in ClassSettingsCollection)
            {
                foreach (IMethodSettings aMethod in aClassSetting.Methods)
                {
                    if (aMethod.Name.Equals(aMethodName))
                        return aMethod;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes only the first class whose ID equals classId and returns straight after removing
        /// it, so the loop never goes on over the collection it has just changed.
        /// </summary>
        public bool RemoveClassSettings(Guid classId)
        {
            IClassSettings target = null;
            foreach (IClassSettings setting in ClassSettingsCollection)
            {
                Guid g = setting.ID;
                if (g.Equals(classId))
                {
                    target = setting;
                    ClassSettingsCollection.RemoveSetting(target);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the object only when FindSetting reports it present; otherwise returns false.
        /// </summary>
        public bool RemoveClassSettings(IClassSettings settings)
        {
            if (ClassSettingsCollection.FindSetting(settings) != null)
            {
                ClassSettingsCollection.RemoveSetting(settings);
                return true;
            }
            return false;
        }

        public IManagedTypeSettings ManagedTypeManagement
        {
            get { return managedTypeSettings; }
            set { managedTypeSettings = value; }
        }

        #endregion

        #region IProjectSettings Members


        /// <summary>
        /// Cleared by the main constructor; no other member here sets it.
        /// </summary>
        public bool UpdateRequired
        {
            get;
            set;
        }

        #endregion
    }
}
