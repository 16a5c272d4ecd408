/*
 * Base for code patterns tied to one method's settings. The constructor passes the pattern name,
 * project types and project settings on to CodePattern and keeps the method settings here.
 * GenerateMethodCode runs GenerateCode only when it is handed this pattern's own settings, and
 * validation fails until MethodSetting is set.
 */
using System.Collections.Generic;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services.CodeGenPatterns.Patterns.Interfaces;

namespace Services.CodeGenPatterns.Patterns
{
	/// <summary>
	/// Maintains the state and generation of the code patterns used for methods within the system.
	/// </summary>
	public abstract class MethodCodePattern : CodePattern, IMethodCodePattern
	{
        public MethodCodePattern(IMethodSettings aMethodSetting, string aPatternName,
            IList<ProjectType> supportedProjectTypes, IProjectSettings projectSettings) :
            base(aPatternName, supportedProjectTypes, projectSettings)
        {
            MethodSetting = aMethodSetting;
        }

        #region IMethodCodePattern Members

        public IMethodSettings MethodSetting { get; set; }

        public virtual void GenerateMethodCode(IMethodSettings methodSettings)
        {
            // Both arguments are cast to the concrete MethodSettings class, so any other
            // IMethodSettings implementation throws InvalidCastException here.
            if ((MethodSettings)methodSettings == (MethodSettings)MethodSetting)
                GenerateCode();
        }

        #endregion

        public override bool ValidatePatternCodeGeneration()
        {
            if (MethodSetting == null)
                return false;
            return true;
        }
	}
}
