/*
 * Declares a method code pattern that holds a reference back to its ADO database pattern.
 */
using Services.CodeGenPatterns.Patterns.Interfaces;

namespace Services.CodeGenPatterns.Patterns.Database.Interfaces.ADODatabasePattern
{
    public interface IAdoMethodCodePattern : IMethodCodePattern
    {
        IAdoDatabasePattern ADODatabasePattern { get; set; }
    }
}
