/*
 * Extends the database code pattern for ADO-style generation with a settable error-handling
 * pattern and database provider.
 */
using Common;
using DBCommon.Common;
using Services.CodeGenPatterns.Patterns.Database.Interfaces.ADODatabasePattern.ErrorHandling.Interfaces;
using Services.CodeGenPatterns.Patterns.Interfaces;

namespace Services.CodeGenPatterns.Patterns.Database.Interfaces.ADODatabasePattern
{
    public interface IAdoDatabasePattern : IDatabaseCodePattern
    {
        IErrorHandlerPattern ErrorPattern { get; set; }
        IDbProvider DatabaseProvider { get; set; }
    }
}
