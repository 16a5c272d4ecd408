using System;

namespace EventFramework.IxvaTro.ArgumentNames
{
    /// <summary>
    /// Shared argument-name keys for event data. Several constants differ from their values:
    /// CrossDomainOutput is "OutputToString", CrossDomainOutputArray is "OutputArray",
    /// DragDropSourceData is "SourceData" and DiagnosticsID is "ID". Lookups must use the constant,
    /// not its name. Changing a value breaks every publisher and subscriber that shares the key,
    /// since events carry only the string.
    /// </summary>
    public class Arguments
    {
        // InstanceIdentifier - String
        // Used by the C# CodeGenerator
        // to uniquely identify a ViewModelInstance
        public const string InstanceIdentifier =
            "InstanceIdentifier";
        // ViewModel - Object (IViewModelInstance)
        // Argument name for sending the ViewModel
        // EventData
        public const string ViewModelInstance =
            "ViewModel.Instance";
        // ParentViewModel - Object (IViewModelInstance)
        // Argument name for sending the Parent ViewModel
        // Event Data
        public const string ParentViewModel =
            "ViewModel.Parent";
        // ChildViewModel - Object (IViewModelInstance)
        // Argument name for sending the Child ViewModel
        // Event Data
        public const string ChildViewModel =
            "ViewModel.Child";
        // MetadataObject - Object (IDbObjectCollection)
        // Argument name for sending the metadtaobject struture
        public const string MetadataObject =
            "MetadataObject";
        // MethodSetting - Object (IMethodSetting)
        // Argument name for sending the MethodSetting struture
        public const string MethodSetting = "MethodSetting";
        // Mapping - Object (IObjectMapping)
        //Argument name for sending the ObjectMapping struture
        public const string Mapping = "Mapping";
        // MappingId
        public const string MappingId = "MappingId";
        // ProjectName - Object (IProjectName)
        // Argument name for sending a ProjectName
        // structure
        public const string ProjectName = "ProjectName";
        // QueryEntity - Object (IDbQueryEntity)
        // Argument name for sending a DbQueryEntity
        // structure
        public const string QueryEntity = "QueryEntity";
        // ComplexTypeField - Object (IDbComplexTypeField)
        // Argument name for sending the ComplexTypeField
        // structure
        public const string ComplexTypeField = "ComplexTypeField";
        // Width - Double
        // Argument name for sending the Width
        public const string Width = "Width";
        // Height - Double
        public const string Height = "Height";
        // X - Double
        public const string X = "X";
        // Y - Double
        public const string Y = "Y";
        // ConnectionString - String
        // Argument for the connection string
        public const string ConnectionString = "ConnectionString";
        // ConnectionName - String
        // Argument for the Connection string name
        public const string ConnectionName = "ConnectionName";
        // DatabaseType - String
        public const string DatabaseType = "DatabaseType";
        // DbConnection - Object (IDbConnection)
        public const string DbConnection = "DbConnection";
        // ConnectionProvider - Object (IDbConnectionProvider)
        // Connection Provider that was test for database connections
        public const string ConnectionProvider = "ConnectionProvider";
        // DisableLoadMetadataRelations - Boolean 
        // Disables the loading of all metadata relations so
        // so only the field that was chosen will be 
        // loaded as childfields
        public const string DisableLoadMetadataRelations =
            "DisableLoadMetadataRelations";
        // SolutionSettings - Object (ISolutionSettings)
        public const string SolutionSettings = "SolutionSettings";
        // ProjectSettings - Object (IProjectSettings)
        public const string ProjectSettings = "ProjectSettings";
        // DatabaseProjectSettings - Object (IDatabaseProjectSettings)
        public const string DatabaseProjectSettings =
            "DatabaseProjectSettings";
        // StorageException - Object (IStorageException)
        public const string StorageException = "StorageException";
        // FileName - String
        public const string FileName = "FileName";
        // InvocationException - Object (IInvocationException)
        public const string InvocationException = "InvocationException";
        // ExecutionTime - Double
        public const string ExecutionTime = "ExecutionTime";
        // CrossDomainOutput - String
        // [C# Only] used for sending return data across 
        // AppDomain boundaries (avoids loader excpetion)
        public const string CrossDomainOutput = "OutputToString";
        // CrossDomainOutputArray - String[]
        // [C# Only] used for sending return data across 
        // AppDomain boundaries (avoids loader excpetion)
        public const string CrossDomainOutputArray = "OutputArray";
        // SerializationException - Object (ISerializationException)
        public const string SerializationException = "SerializationException";
        // SelectedItem - IOIdentity
        public const string SelectedItem = "SelectedItem";
        // LineNumber - int
        public const string LineNumber = "LineNumber";
        // SourceMappableField - Object (IMappableField)
        public const string SourceMappableField = "SourceMappableField";
        // DestinationMappableField - Object (IMappableField)
        public const string DestinationMappableField = "DestinationMappableField";
        // DragDropSourceData - Object (IDragDropData)
        public const string DragDropSourceData = "SourceData";
        // DragDropDestionationData - Object (IDragDropData)
        public const string DragDropDestionationData = "DestinationData";
        // FieldMapping 
        public const string FieldMapping = "FieldMapping";
        // ClassSettings (ICSharpClassSettings)
        public const string ClassSettings = "ClassSettings";
        // DatabaseConnectionInfo (IDatabaseConnectionInfo)
        public const string DatabaseConnectionInfo = "DatabaseConnectionInfo";
        // Message - string
        public const string Message = "Message";
        // ErrorMessage - string
        public const string ErrorMessage = "ErrorMessage";
        // DbProvider (string)
        public const string DbProvider = "DbProvider";
        // ManagedTypeException (IManagedTypeException)
        public const string ManagedTypeException = "ManagedTypeException";
        // DocumentKey - int
        public const string DocumentKey = "DocumentKey";
        // ProjectLocation - string
        public const string ProjectLocation = "ProjectLocation";
        // CompilerSuccess - bool
        public const string CompilerSuccess = "CompilerSuccess";
        // EventLog - string
        public const string EventLog = "EventLog";
        // Diagnostics - ID - string
        public const string DiagnosticsID = "ID";
        // Diagnostics - CallBack - string
        public const string DiagnosticsCallBack = "CallBack";
        // Diagnostics - FromMethod - string
        public const string DiagnosticsFromMethod = "FromMethod";
        // Diagnostics - AdvisoryAboutEvent - string (an event name)
        public const string DiagnosticsAboutEvent = "AdvisoryAboutEvent";
        // Diagnostics - DiagnosticNoMatch - string
        public const string DiagnosticNoMatch = "DiagnosticNoMatch";
        // Diagnostics - User Trace - string
        public const string DiagnosticUserTrace = "UserTrace";
    }
}
