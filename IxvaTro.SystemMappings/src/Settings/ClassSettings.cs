/*
 * Holds a generated class's name, comment, namespace, code file settings and a collection of
 * method settings, and can pick out the methods whose mapping has a given EntityMappingType.
 * Equality compares hash codes built from all of these. Clone copies the code file settings and
 * each method setting through their own Clone.
 */
using System;
using Common.Types;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace IxvaTro.SystemMappings.Settings
{
	/// <summary>
	/// Settings of one generated class: its namespace, its code file and its methods.
	/// </summary>
	[Serializable()]
	public class ClassSettings : Settings, IClassSettings
	{
		/// <summary>
		/// Created with the object and never replaced; callers add methods through the collection
		/// that Methods returns.
		/// </summary>
		private readonly ISettingsCollection<IMethodSettings> methods = new SettingsCollection<IMethodSettings>();

		public ClassSettings()
		{
		}

		public ClassSettings(string aName, string aComment, string aNamespace, ICodeFileSettings aCodeFileSettings)
			: base(aName, aComment)
		{
			Namespace = aNamespace;
			ClassCodeFileSettings = aCodeFileSettings;
		}

		public ISettingsCollection<IMethodSettings> Methods
		{
			get { return methods; }
		}

		public ICodeFileSettings ClassCodeFileSettings { get; set; }

		public string Namespace { get; set; }

		public string FullName
		{
			// With a null Namespace the result starts with a dot, e.g. Namespace null and Name
			// "Orders" give ".Orders".
			get { return Namespace + "." + Name; }
		}

		/// <summary>
		/// The methods whose mapping is of the given type.
		/// </summary>
		public ISettingsCollection<IMethodSettings> GetMethodsByMappingType(EntityMappingType aMappingType)
		{
			ISettingsCollection<IMethodSettings> selected = new SettingsCollection<IMethodSettings>();
			foreach (IMethodSettings method in Methods)
			{
				// Methods without a mapping are skipped rather than dereferenced.
				if (method.MappingReference != null && method.MappingReference.EntityMappingType == aMappingType)
					selected.AddSetting(method);
			}
			return selected;
		}

		public override int GetHashCode()
		{
			// The parts are summed, so their order does not matter; whether method contents count
			// depends on the collection's own GetHashCode.
			int hashCode = Methods.GetHashCode();
			if (Namespace != null)
				hashCode += Namespace.GetHashCode();
			if (ClassCodeFileSettings != null)
				hashCode += ClassCodeFileSettings.GetHashCode();
			return base.GetHashCode() + hashCode;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as IClassSettings);
		}

		public bool Equals(IClassSettings other)
		{
			return other != null && GetHashCode() == other.GetHashCode();
		}

		public override object Clone()
		{
			// A null code file setting stays null in the copy.
			ClassSettings copy = new ClassSettings(Name, Comment, Namespace,
				ClassCodeFileSettings != null ? ClassCodeFileSettings.Clone() as ICodeFileSettings : null);
			foreach (IMethodSettings method in Methods)
			{
				// The copy gets the clone of each method, not the method itself.
				copy.Methods.AddSetting(method.Clone() as IMethodSettings);
			}
			return copy;
		}
	}
}
