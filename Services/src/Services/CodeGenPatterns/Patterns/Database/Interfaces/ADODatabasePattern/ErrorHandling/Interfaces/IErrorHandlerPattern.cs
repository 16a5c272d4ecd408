using Services.CodeGenPatterns.Patterns.Interfaces;

namespace Services.CodeGenPatterns.Patterns.Database.Interfaces.ADODatabasePattern.ErrorHandling.Interfaces
{
    /// <summary>
    /// Code pattern for the error handling of the ADO database pattern.
    /// </summary>
    public interface IErrorHandlerPattern : ICodePattern
    {
    }
}
