using System;

using Common.Types;

namespace DBCommon.Common
{
    /// <summary>
    /// Describes an ADO.NET provider: the id it is stored under, its name, its assembly and the
    /// types it creates.
    /// </summary>
    public interface IDbMetadata
    {
        /// <summary>
        /// The stable id a project file stores for the provider.
        /// </summary>
        string ProviderId { get; }

        string ProductName { get; }

        /// <summary>
        /// The name of the assembly that holds the provider's types.
        /// </summary>
        string AssemblyName { get; }

        Type ConnectionType { get; }

        Type CommandType { get; }

        Type DataAdapterType { get; }

        Type CommandBuilderType { get; }

        /// <summary>
        /// The static method of the command builder type that fills a stored procedure command with
        /// the procedure's parameters.
        /// </summary>
        string CommandBuilderDeriveParametersMethod { get; }


        /// <summary>
        /// The prefix that marks a parameter in the provider's SQL, e.g. "@".
        /// </summary>
        string ParameterNamePrefix { get; }

        /// <summary>
        /// The database engine the provider's SQL is written for.
        /// </summary>
        DatabaseType DatabaseType { get; }
    }
}
