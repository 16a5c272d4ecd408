/*
 * Declares the top of the project, class and method pattern chain: a project pattern holds class
 * patterns and generates code from project settings.
 */
using System.Collections.Generic;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace Services.CodeGenPatterns.Patterns.Interfaces
{
    /// <summary>
    /// 
    /// IProjectCodePattern
    /// 
    /// </summary>

    public interface IProjectCodePattern : ICodePattern
    {
        IList<IClassCodePattern> CodePatterns { get; set; }
        void GenerateCodeForProject(IProjectSettings projectSettings);
    }
}
