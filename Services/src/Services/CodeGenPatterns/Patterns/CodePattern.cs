/*
 * Base types for code-generation patterns. CodePattern stores a name, the supported project types
 * and the project settings. ClassCodePattern pairs a class's method settings with a list of
 * per-method patterns and checks that every method has one. Only then does it ask each method's
 * pattern to generate code. ClassSetting and CodePatterns must both be set before GenerateCode, or
 * validation fails and nothing is generated.
 */
using IxvaTro.SystemMappings.Settings.Interfaces;
using System.Collections.Generic;
using Services.CodeGenPatterns.Patterns.Interfaces;
using IxvaTro.SystemMappings.Settings;

namespace Services.CodeGenPatterns.Patterns
{
    public abstract class CodePattern : ICodePattern
    {
        private string _patternName;
        private IList<ProjectType> _supportedProjectTypes;
        private IProjectSettings _projectSetting;
        

        public CodePattern(string aPatternName, IList<ProjectType> supportedProjectTypes, IProjectSettings projectSettings)
        {
            ProjectSetting = projectSettings;
            PatternName = aPatternName;
            SupportedProjectTypes = supportedProjectTypes;
        }

        

        public string PatternName
        {
            get { return _patternName; }
            set { _patternName = value; }
        }

        public IList<ProjectType> SupportedProjectTypes
        {
            get { return _supportedProjectTypes; }
            set { _supportedProjectTypes = value; }
        }

        public IProjectSettings ProjectSetting
        {
            get { return _projectSetting; }
            set { _projectSetting = value; }
        }

        public abstract void GenerateCode();
        public abstract bool ValidatePatternCodeGeneration();
    }




    public abstract class ClassCodePattern : CodePattern, IClassCodePattern
    {
        /// <summary>
        /// Lookup from a method setting to the pattern that generates it, or null when none does.
        /// </summary>
        protected delegate IMethodCodePattern CompareDelHandler(IMethodSettings aMethodSetting);

        // this delegate will keep track of the methods attached
        protected event CompareDelHandler CompareDel;


        /// <summary>
        /// Linear search over CodePatterns that compares MethodSetting by reference, since == on
        /// interface types compares references. It returns the first match or null.
        /// </summary>
        internal IMethodCodePattern MethodSettingAssignedToPattern(IMethodSettings aMethodSetting)
        {
            foreach (IMethodCodePattern aPatters in this.CodePatterns)
            {
                if (aPatters.MethodSetting == aMethodSetting)
                    return aPatters;
            }
            return null;
        }
        

 
        public ClassCodePattern(IClassSettings aClassSettings, string aPatternName, IList<ProjectType> supportedProjectTypes, ProjectSettings projectSettings) : base(aPatternName, supportedProjectTypes, projectSettings)
        {
            // CompareDel, which validation raises, resolves through
            // MethodSettingAssignedToPattern. ClassSetting stays null until it is assigned or
            // passed to GenerateCodeForClass.
            CompareDel += new CompareDelHandler(MethodSettingAssignedToPattern);
        }



        private IClassSettings _classSetting;

        public IClassSettings ClassSetting
        {
            get { return _classSetting; }
            set { _classSetting = value; }
        }
        
        public virtual void  GenerateCodeForClass(IClassSettings aClassSettings)
        {
            // The argument replaces the stored ClassSetting before validation, so the new class is
            // the one checked.
            this.ClassSetting = aClassSettings;
            if (this.ValidatePatternCodeGeneration())
            {
                ISettingsCollection<IMethodSettings> methods = this.ClassSetting.Methods;
                IMethodCodePattern aMethod;
                
                //call the code generation for each of the methods
                foreach (IMethodSettings aMethodSetting in methods)
                {
                    // Not null here, because validation has just found a pattern for every method
                    // setting.
                    aMethod = MethodSettingAssignedToPattern(aMethodSetting);
                    aMethod.GenerateCode();
                }

            }
        }



        private IList<IMethodCodePattern> _codePatterns;
        public IList<IMethodCodePattern> CodePatterns
        {
            get { return _codePatterns; }
            set { _codePatterns = value; }
        }

        public override bool  ValidatePatternCodeGeneration()
        {
            // If either piece is missing there is nothing to pair, so validation fails instead of
            // throwing.
            if (this.ClassSetting != null && this.CodePatterns != null)
            {
                ISettingsCollection<IMethodSettings> methods = this.ClassSetting.Methods;
                // Equal counts alone do not prove a pairing. For example, three methods and three
                // patterns where two patterns hold the same setting pass this check, but the loop
                // below finds no pattern for the third method and returns false.
                if (methods.Size != this.CodePatterns.Count)
                    return false;
                else
                {
                    foreach (IMethodSettings aMethodSetting in methods)
                    {
                        // Raises CompareDel, whose handler wired in the constructor does the
                        // lookup; null means this method has no pattern.
                        if (CompareDel(aMethodSetting) == null)
                            return false;

                    }
                    return true;
                }
            }
            else
                return false;
     
        }
        // call the validation
        // then call the method validations
        public override void  GenerateCode()
        {
            // Generates for the class already stored, so ClassSetting must be set first.
            this.GenerateCodeForClass(this.ClassSetting);
        }


    }
}
