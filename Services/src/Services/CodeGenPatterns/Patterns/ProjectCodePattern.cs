using System;
using System.Collections.Generic;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Settings;
using Services.CodeGenPatterns.Patterns.Interfaces;

namespace Services.CodeGenPatterns.Patterns
{
    /// <summary>
    /// Abstract class for ProjectCodePattern definition
    /// </summary>

    public abstract class ProjectCodePattern : CodePattern, IProjectCodePattern
    {
        #region Data Members

        /*delegate for comparing "ClassSettings/ClassCodePattern" that are assigned to eachother*/
        protected delegate IClassCodePattern CompareDelHandler(IClassSettings aClassSetting);
        /// <summary>
        /// Raised during validation; it throws if no handler is attached, so the constructor always
        /// attaches one.
        /// </summary>
        protected event CompareDelHandler CompareDel;

        #endregion

        /// <summary>
        /// Check to see if the specified ClassSetting is assigned to a ClassCodePattern
        /// </summary>
        /// <param name="aClassSetting"></param>
        /// <returns></returns>
        internal IClassCodePattern ClassSettingAssignedToPattern(IClassSettings aClassSetting)
        {
            // Matches by reference after casting, and returns the first pattern bound to that
            // exact settings object.
            foreach (IClassCodePattern pattern in CodePatterns)
            {
                if ((ClassSettings)pattern.ClassSetting == (ClassSettings)aClassSetting)
                    return pattern;
            }
            return null;
        }

        /// <summary>
        /// Constructor for the ProjectCodePattern
        /// </summary>
        /// <param name="theCodePatterns"></param>
        /// <param name="aPatternName"></param>
        /// <param name="supportedProjectTypes"></param>
        /// <param name="projectSettings"></param>
        public ProjectCodePattern(
            IList<IClassCodePattern> theCodePatterns,
            string aPatternName,
            IList<ProjectType> supportedProjectTypes,
            ProjectSettings projectSettings)
            : base(aPatternName, supportedProjectTypes, projectSettings)
        {
            CodePatterns = theCodePatterns;
            //sink the delegate eventr
            CompareDel += new CompareDelHandler(ClassSettingAssignedToPattern);
        }

        /// <summary>
        /// See if each ClassSettings in the ProjectSettings is attached to its own ClassPattern
        /// </summary>
        /// <returns></returns>
        public override bool ValidatePatternCodeGeneration()
        {
            // Missing settings or patterns always fail validation.
            if (this.ProjectSetting != null && this.CodePatterns != null)
            {
                ISettingsCollection<IClassSettings> classSettings = this.ProjectSetting.ClassSettingsCollection;
                //check the match of the collections
                if (classSettings.Size != this.CodePatterns.Count) return false;
                //For each class setting a match must be found
                foreach (IClassSettings setting in classSettings)
                {
                    if (CompareDel(setting) == null) return false;
                }
                return true;
            }
            else return false;
        }

        public override void GenerateCode()
        {
            GenerateCodeForProject(ProjectSetting);
        }

        /// <summary>
        /// A group of ClassCodePattern that forms an implementation for the 
        /// ProjectCodePattern.The size of the list has to match the size of the 
        /// ClassSettings collection in ProjectSettings
        /// </summary>
        public IList<IClassCodePattern> CodePatterns
        {
            get; set;
        }

        /// <summary>
        /// Generate code for the specified settings
        /// </summary>
        /// <param name="projectSettings"></param>
        public virtual void GenerateCodeForProject(IProjectSettings projectSettings)
        {
            ISettingsCollection<IClassSettings> classSettings = projectSettings.ClassSettingsCollection;
            // If validation fails, no code is generated for any class and no error is raised.
            if (this.ValidatePatternCodeGeneration())
            {
                IClassCodePattern pattern = null;
                foreach (IClassSettings setting in classSettings)
                {
                    // Each setting is looked up again, so patterns run in settings order rather
                    // than list order.
                    pattern = this.ClassSettingAssignedToPattern(setting);
                    if (pattern != null)
                        pattern.GenerateCode();
                }
            }
        }


    }
}
