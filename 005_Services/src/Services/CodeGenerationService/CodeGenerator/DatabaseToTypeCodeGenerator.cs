using IxvaTro.SystemMappings.Settings.Interfaces;
using Services.CodeGenerationService.CodeGenerator.Interfaces;

namespace Services.CodeGenerationService.CodeGenerator
{
    /// <summary>
    /// Generates and compiles the data-access classes of a database project: one class per class
    /// setting, one method per method setting.
    /// </summary>
    public class DatabaseToTypeCodeGenerator : CodeGenerator, IDatabaseToTypeCodeGenerator
    {
        private IProjectSettings projectSettings;

        public DatabaseToTypeCodeGenerator(IProjectSettings projectSettings)
            : base(projectSettings)
        {
            this.projectSettings = projectSettings;
        }

        /// <summary>
        /// The project the generator was made for, or the one last given to
        /// GenerateDatabaseToTypeCode.
        /// </summary>
        protected override IProjectSettings SystemProjectSettings
        {
            get { return projectSettings; }
        }

        public void GenerateDatabaseToTypeCode(IDatabaseProjectSettings aProjectSettings)
        {
            projectSettings = aProjectSettings;
            GenerateCode();
        }
    }
}
