/*
 * Declares a code generator that takes a project pattern, generates code for it and for the
 * patterns, and compiles, returning a bool.
 */
using Services.CodeGenPatterns.Patterns.Interfaces;

namespace Services.CodeGenPatterns.Interfaces
{
    public interface IGenerateCode
    {
        void GenerateCodeForProject(IProjectCodePattern aProjectCodePattern);
        bool CompileCode();
        void GeneratePatternsCode();

        IProjectCodePattern PatternProjectCode { get; set; }
    }
}
