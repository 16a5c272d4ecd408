using System;
using System.Collections.Generic;
using System.IO;

namespace IxvaTro.SystemMappings.Settings
{
	/// <summary>
	/// The assemblies every project references on its own, by simple name ("System"). Contains
	/// also knows them by file name ("System.dll"), ignoring case.
	/// </summary>
	[Serializable()]
	public class AutomaticImportList
	{
		private readonly List<string> names = new List<string>();

		public void Add(string anAssemblyName)
		{
			names.Add(anAssemblyName);
		}

		public bool Contains(string anAssemblyName)
		{
			string extension = Path.GetExtension(anAssemblyName);
			bool isFile = extension.Equals(".dll", StringComparison.OrdinalIgnoreCase) || extension.Equals(".exe", StringComparison.OrdinalIgnoreCase);
			string simpleName = isFile ? Path.GetFileNameWithoutExtension(anAssemblyName) : anAssemblyName;
			return names.Exists(name => string.Equals(name, simpleName, StringComparison.OrdinalIgnoreCase));
		}
	}
}
