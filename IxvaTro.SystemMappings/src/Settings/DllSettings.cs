using System;
using System.Collections.Generic;
using System.IO;
using Common.Types;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace IxvaTro.SystemMappings.Settings
{
	/// <summary>
	/// Settings of a library the project builds: the assemblies it references and whether debug
	/// symbols are produced.
	/// </summary>
	[Serializable()]
	public class DllSettings : Settings, IDllSettings
	{
		private List<string> references = new List<string>();

		public DllSettings()
		{
		}

		public DllSettings(IEnumerable<string> aReferences, bool isDebugSymbols, string aName, string aComment)
			: base(aName, aComment)
		{
			References = new List<string>(aReferences);
			DebugSymbols = isDebugSymbols;
		}

		public List<string> References
		{
			get { return references; }
			set { references = value; }
		}

		public bool DebugSymbols { get; set; }

		public VsOutputVersion VsOutputVersion { get; set; }

		/// <summary>
		/// References given relative to the project are rooted at binPath; rooted ones stay as
		/// they are.
		/// </summary>
		public IList<string> GetAbsoluteReferences(string binPath)
		{
			List<string> absoluteReferences = new List<string>();
			foreach (string reference in References)
			{
				absoluteReferences.Add(Path.IsPathRooted(reference) ? reference : Path.Combine(binPath, reference));
			}
			return absoluteReferences;
		}

		public override int GetHashCode()
		{
			int hashCode = DebugSymbols.GetHashCode() + VsOutputVersion.GetHashCode();
			foreach (string reference in References)
			{
				hashCode += reference.GetHashCode();
			}
			return base.GetHashCode() + hashCode;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as IDllSettings);
		}

		public bool Equals(IDllSettings other)
		{
			return other != null && GetHashCode() == other.GetHashCode();
		}

		public override object Clone()
		{
			DllSettings copy = new DllSettings(References, DebugSymbols, Name, Comment);
			copy.VsOutputVersion = VsOutputVersion;
			return copy;
		}
	}
}
