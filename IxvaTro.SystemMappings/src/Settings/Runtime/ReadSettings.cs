/*
 * Holds, as a serializable object, the settings for a read: an assembly file, a class name, a
 * method name, the parameter settings and the destination paths of the field mappings. Everything
 * is set through the constructor and can later be replaced through the public properties.
 */
using System;
using Common.Interfaces;
using IxvaTro.SystemMappings.Collections.Interfaces;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Settings.Runtime.Interface;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace IxvaTro.SystemMappings.Settings.Runtime
{
	/// <summary>
	/// For the instance to be serialized, the objects stored in its fields must be serializable as
	/// well.
	/// </summary>
	[Serializable]
	public class ReadSettings : IReadSettings
	{
		#region Private fields
		private string assemblyFile;
		private string className;
		private string methodName;
		private ISettingsCollection<IParameterSettings> parameterFields;
		private IPathedField<IPathSegment, DotPathDelimeter>[] pathFields;
		#endregion

		public ReadSettings(string assemblyFile, string className, string methodName,
			IQueryEntity query, ISettingsCollection<IParameterSettings> parameterSettings,
			IFieldMappingsCollection<IFieldMapping> fieldMappings)
		{
			this.AssemblyFile = assemblyFile;
			// The className argument is exposed as ClassFullName.
			this.ClassFullName = className;
			this.MethodName = methodName;
			this.ParameterFields = parameterSettings;
			// Only the destination paths are kept, not the mapping collection itself; if
			// fieldMappings is null, a NullReferenceException is thrown here.
			this.PathFields = fieldMappings.GetAllDestinationPaths();
		}

		#region Settings Properties
		public string AssemblyFile
		{
			get { return assemblyFile; }
			set { assemblyFile = value; }
		}
		public string ClassFullName
		{
			get { return className; }
			set { className = value; }
		}
		public string MethodName
		{
			get { return methodName; }
			set { methodName = value; }
		}
		public ISettingsCollection<IParameterSettings> ParameterFields
		{
			get { return parameterFields; }
			set { parameterFields = value; }
		}
		public IPathedField<IPathSegment, DotPathDelimeter>[] PathFields
		{
			get { return pathFields; }
			set { pathFields = value; }
		}
		#endregion
	}
}
