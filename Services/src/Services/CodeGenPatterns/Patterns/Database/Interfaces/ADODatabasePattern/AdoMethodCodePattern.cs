/*
 * Method code pattern that also needs an ADO database pattern. Construction only forwards to
 * MethodCodePattern, so ADODatabasePattern must be assigned afterwards: validation succeeds only
 * when the base check passes (MethodSetting is set) and that property is non-null.
 */
using System.Collections.Generic;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace Services.CodeGenPatterns.Patterns.Database.Interfaces.ADODatabasePattern
{
    public abstract class AdoMethodCodePattern : MethodCodePattern, IAdoMethodCodePattern
    {
        public AdoMethodCodePattern(IMethodSettings aMethodSetting, string aPatternName,
            IList<ProjectType> supportedProjectTypes, IProjectSettings projectSettings) :
            base(aMethodSetting, aPatternName, supportedProjectTypes, projectSettings)
        {
        }

        public override bool ValidatePatternCodeGeneration()
        {
            return base.ValidatePatternCodeGeneration() && ADODatabasePattern != null;
        }

        #region IAdoMethodCodePattern Members

        public IAdoDatabasePattern ADODatabasePattern { get; set; }

        #endregion

    }
}
