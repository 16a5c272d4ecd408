/*
 * Code-generation pattern for the select step of an ADO database pattern. It applies only to App
 * projects, takes its project setting from the parent pattern, and its GenerateCode produces no
 * output.
 */
using System.Collections.Generic;
using Common.Types;
using IxvaTro.SystemMappings.Settings.Interfaces;

using Services.CodeGenPatterns.Patterns.Interfaces;
using Services.CodeGenPatterns.Patterns.Database.Interfaces.ADODatabasePattern;

namespace Services.CodeGenPatterns.Patterns.Database.Interfaces.ADODatabasePattern.Read
{
    public class SelectAdoDesignPattern : AdoMethodCodePattern, ISelectAdoDatabasePattern
    {
        public SelectAdoDesignPattern(IAdoDatabasePattern anAdoDesignPattern, IMethodSettings aMethodSetting) :
            base(aMethodSetting, "SelectAdoDesignPattern", new List<IxvaTro.SystemMappings.Settings.ProjectType>() { IxvaTro.SystemMappings.Settings.ProjectType.App }, anAdoDesignPattern.ProjectSetting)
        {
            // Keeps the parent pattern this select step belongs to.
            ADODatabasePattern = anAdoDesignPattern;
        }

        /// <summary>
        /// Generates nothing, like the ADO database pattern it belongs to.
        /// </summary>
        public override void GenerateCode()
        {
        }

    }
}
