namespace Services.CodeGenPatterns.Patterns.Database.Interfaces.ADODatabasePattern
{
    /// <summary>
    /// ADO method pattern for select methods.
    /// </summary>
    public interface ISelectAdoDatabasePattern : IAdoMethodCodePattern
    {
    }
}
