/*
 * Declares a business application service that generates code and then compiles it, with the
 * compile call returning a bool.
 */
using Services.Interfaces;

namespace Services.CodeGenerationService.CodeGenerator.Interfaces
{
	///////////////////////////////////////////////////////////////// 
	//
	//
	//  ISystemCodeGenerator: 
    //
	//
	/////////////////////////////////////////////////////////////////

	public interface ISystemCodeGenerator : IBusinessApplicationService
	{
		void GenerateCode();
		bool CompileCode();
	}
}
