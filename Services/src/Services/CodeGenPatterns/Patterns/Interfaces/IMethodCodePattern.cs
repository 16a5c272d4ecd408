/*
 * Declares a method-level pattern that holds method settings and generates code from a given
 * method's settings.
 */
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace Services.CodeGenPatterns.Patterns.Interfaces
{
	/// <summary>
	/// 
	/// IMethodCodePattern
	/// 
	/// </summary>

    public interface IMethodCodePattern : ICodePattern
    {
        IMethodSettings MethodSetting { get; set; }
        void GenerateMethodCode(IMethodSettings methodSettings);
    }
}
