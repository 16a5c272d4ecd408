
/*
 * Runs code generation for a project pattern and compiles the result. A
 * DatabaseToTypeCodeGenerator is built from the current pattern's ProjectSetting to do the
 * compiling. CompileCode works on whichever pattern was stored last.
 */
using Services.CodeGenPatterns.Interfaces;
using Services.CodeGenPatterns.Patterns.Interfaces;


using IxvaTro.SystemMappings.Settings;
using Services.CrossDomainService.Interfaces;
using Services.CodeGenerationService.CodeGenerator;

namespace Services.CodeGenPatterns
{
    public class GenerateCode : IGenerateCode
    {
        IProjectCodePattern patternProjectCode;
    
        public IProjectCodePattern PatternProjectCode
        {
            get { return patternProjectCode; }
            set { patternProjectCode = value; }
        }

        public GenerateCode(IProjectCodePattern aProjectCodePattern)
        {
            PatternProjectCode = aProjectCodePattern;
        }
   
        public void GenerateCodeForProject(IProjectCodePattern aProjectCodePattern)
        {
            // The pattern is replaced before generating, so a later CompileCode compiles this
            // project rather than the one passed to the constructor.
            PatternProjectCode = aProjectCodePattern;
            GeneratePatternsCode();
        }

        public void GeneratePatternsCode()
        {
            PatternProjectCode.GenerateCode();
        }

        /// <summary>
        /// Compiles the generated classes of the pattern's project.
        /// </summary>
        public bool CompileCode()
        {
            // A new generator is created on every call, so no compile state is kept between calls.
            return new DatabaseToTypeCodeGenerator(PatternProjectCode.ProjectSetting).CompileCode();
        }

    }
}
