/*
 * Names a generated method's return type and holds the runtime description of the class it stands
 * for. Hashing adds that runtime's hash to the base settings' hash, equality compares these
 * hashes, Clone clones the runtime, and ToString shows the name.
 */
using System;
using Common.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace IxvaTro.SystemMappings.Settings
{
	/// <summary>
	/// The return type of a generated method: its name and the .NET class it stands for.
	/// </summary>
	[Serializable()]
	public class ReturnTypeSettings : Settings, IReturnTypeSettings
	{
		public ReturnTypeSettings(string aName, string aComment, IDotNetRuntime aReturnTypeRuntime)
			: base(aName, aComment)
		{
			ReturnTypeRuntime = aReturnTypeRuntime;
		}

		public IDotNetRuntime ReturnTypeRuntime { get; set; }

		public override int GetHashCode()
		{
			// A null runtime adds 0, so the hash then comes from the base settings alone.
			return base.GetHashCode() + (ReturnTypeRuntime != null ? ReturnTypeRuntime.GetHashCode() : 0);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as IReturnTypeSettings);
		}

		public bool Equals(IReturnTypeSettings other)
		{
			return other != null && GetHashCode() == other.GetHashCode();
		}

		public override object Clone()
		{
			return new ReturnTypeSettings(Name, Comment, ReturnTypeRuntime != null ? ReturnTypeRuntime.Clone() as IDotNetRuntime : null);
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
