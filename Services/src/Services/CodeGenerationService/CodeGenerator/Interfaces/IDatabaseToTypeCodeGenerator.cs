/*
 * Declares a system code generator that also generates database-to-type code from database project
 * settings.
 */
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services.Interfaces;

namespace Services.CodeGenerationService.CodeGenerator.Interfaces
{
	/// <summary>
	/// 
	/// Summary description for IDatabaseToTypeCodeGenerator.
	/// 
	/// </summary>	

	public interface IDatabaseToTypeCodeGenerator : ISystemCodeGenerator
	{
		void GenerateDatabaseToTypeCode(IDatabaseProjectSettings aProjectSettings);
	}
}
