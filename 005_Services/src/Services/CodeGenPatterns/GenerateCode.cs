using Common.Evaluations;

using Services.CodeGenPatterns.Interfaces;
using Services.CodeGenPatterns.Patterns.Interfaces;

using CodeLib;
using Common.Constants;

using IxvaTro.SystemMappings.Settings;
using Services.CrossDomainService.Interfaces;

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
   
        /// <summary>
        /// Replaces the stored pattern and then generates code immediately.
        /// </summary>
        public void GenerateCodeForProject(IProjectCodePattern aProjectCodePattern)
        {
            PatternProjectCode = aProjectCodePattern;
            GeneratePatternsCode();
        }

        public void GeneratePatternsCode()
        {
            // Throws if no pattern was set.
            PatternProjectCode.GenerateCode();
        }
    }
}
