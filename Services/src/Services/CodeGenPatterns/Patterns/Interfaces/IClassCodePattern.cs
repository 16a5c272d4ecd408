/*
 * Declares a class-level pattern that generates code from one class's settings and holds the list
 * of method patterns it contains.
 */
using System.Collections.Generic;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace Services.CodeGenPatterns.Patterns.Interfaces
{
	/// <summary>
	/// 
	/// IClassCodePattern
	/// 
	/// </summary>

	public interface IClassCodePattern : ICodePattern
	{
		IClassSettings ClassSetting { get; set; }
		void GenerateCodeForClass(IClassSettings aClassSettings);
        IList<IMethodCodePattern> CodePatterns { get; set; }
    }
}
