/*
 * Holds the settings for one generated method: its name and comment (through the base class),
 * region, static flag, return type, the entity mapping it belongs to, and its parameter settings.
 * Parameters are built from the query side of the mapping when the object is constructed, and can
 * be read back ordered by position. Equality is checked in two ways: Equals compares hash codes,
 * while the == operator compares names case-insensitively plus parameter count, matching and
 * position. Clone copies the mapping and return type, then replaces the rebuilt parameters with a
 * copy of the current ones.
 */
namespace IxvaTro.SystemMappings.Settings
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using IxvaTro.SystemMappings.Entities.Interfaces;
	using IxvaTro.SystemMappings.Fields.Interfaces;
	using IxvaTro.SystemMappings.Mapping.Interfaces;
	using IxvaTro.SystemMappings.Settings.Interfaces;

    [Serializable]
    public class MethodSettings : Settings, IMethodSettings
    {
        private bool isStatic = false;
        private string regionName = null;
        private IEntityMapping mappingReference = null;
        /// <summary>
        /// This default collection is replaced by InitializeParameterSettings during construction,
        /// so it only matters before that call.
        /// </summary>
        private ISettingsCollection<IParameterSettings> settingsCollection = new SettingsCollection<IParameterSettings>();

        public string RegionName
        {
            get{return regionName;}
            set{regionName = value;}
        }

        public bool IsStatic
        {
            get{return isStatic;}
            set{ isStatic = value; }
        }

        public ISettingsCollection<IParameterSettings> ParameterSettings
        {
            get{return settingsCollection;}
            set{settingsCollection = value;}
        }

        private IReturnTypeSettings returnTypeSettings;
        public IReturnTypeSettings ReturnType
        {
            get { return returnTypeSettings; }
            set { returnTypeSettings = value; }
        }

        public IEntityMapping MappingReference
        {
            get { return mappingReference; }
            set { mappingReference = value; }
        }


        public MethodSettings(string aComment, string aName, string aRegionName, bool bStatic, IEntityMapping aMappingReference, IReturnTypeSettings aReturnTypeSettings)
            : base(aName, aComment)
        {
            RegionName = aRegionName;
            IsStatic = bStatic;
            MappingReference = aMappingReference;
            ReturnType = aReturnTypeSettings;
            // This runs after MappingReference is set, and it builds the parameters from the
            // constructor argument.
            InitializeParameterSettings(aMappingReference);

        }

        private void InitializeParameterSettings(IEntityMapping mapping)
        {
            // The collection is started fresh, so calling this rebuilds the parameters rather than
            // adding to earlier ones.
            ParameterSettings = new SettingsCollection<IParameterSettings>();
            IQueryEntity queryType = null;

            // The query is the source for QueryToType and the destination for TypeToQuery. Any
            // other mapping type leaves no parameters.
            if (mapping.EntityMappingType == Common.Types.EntityMappingType.QueryToType)
                queryType = mapping.Source as IQueryEntity;
            else if (mapping.EntityMappingType == Common.Types.EntityMappingType.TypeToQuery)
                queryType = mapping.Destination as IQueryEntity;
            else
                return;

            foreach (IDatabaseParameterField field in queryType.GetAllDatabaseParameterFields())
            {

                // Each database parameter field becomes a setting that keeps the field's name,
                // nullability and OrderIndex. OrderIndex becomes the position that SortParameters
                // and CompareParams use.
                IParameterSettings settings = new ParameterSettings(field.FieldName, string.Empty, false, field.IsNullable, field.OrderIndex, field);

                ParameterSettings.AddSetting(settings);
            }
        }

        /// <summary>
        /// Returns the parameters ordered by Position, whatever order the collection holds them in.
        /// For example, positions 2, 0, 1 come back as 0, 1, 2.
        /// </summary>
        public IList<IParameterSettings> SortParameters()
        {
            IList<IParameterSettings> list = ParameterSettings.GetAllSettings();
            SortedList<int, IParameterSettings> sortedList = new SortedList<int, IParameterSettings>();

            foreach (IParameterSettings setting in list)
            {
                // SortedList.Add throws ArgumentException when two parameters share a Position.
                sortedList.Add(setting.Position, setting);
            }

            return sortedList.Values;
        }

	    public override bool Equals(object other)
	    {
            if(other == null)
            {
                return false;
            }

            IMethodSettings otherSetting = other as IMethodSettings;

            if(otherSetting == null)
            {
                return false;
            }

            return Equals(otherSetting);
	    }

	    public override int GetHashCode()
	    {
	        int hashCode = 0;
	        // The hash is the sum of the parts that are set. Null parts add nothing, and the base
	        // hash is added last.
	        hashCode += ParameterSettings.GetHashCode();
            if(RegionName != null)
			hashCode += RegionName.GetHashCode();
            if (MappingReference != null)
                hashCode += MappingReference.GetHashCode();
            if(ReturnType != null)
            hashCode += ReturnType.GetHashCode();
            hashCode += IsStatic.GetHashCode();
            return base.GetHashCode() + hashCode;	       
	    }

	    public override string ToString()
	    {
	        StringBuilder sb = new StringBuilder();

            IList<IParameterSettings> parameters = ParameterSettings.GetAllSettings();
            int size = parameters.Count;

	        // If ReturnType is null, StringBuilder.Append(object) adds nothing, so the text starts
	        // with a space.
	        sb.Append(this.ReturnType);
	        sb.Append(" ");
	        sb.Append(this.Name);
            sb.Append("(");

            for (int i = 0; i < size; i++)
            {
                    IParameterSettings settings = parameters[i];
                    sb.Append(settings.ToString());

                    // Parameters are separated by a comma with no space, and there is no comma
                    // after the last one.
                    if (i != size - 1)
                        sb.Append(",");
            }

            sb.Append(")");

	        return sb.ToString();
	    }

	    /// <summary>
	    /// Defined through == so both operators always agree.
	    /// </summary>
	    public static bool operator !=(MethodSettings a, MethodSettings b)
	    {
	        return !(a == b);
	    }

	    public static bool operator ==(MethodSettings a, MethodSettings b)
	    {
            // Region, static flag, return type and mapping play no part here. Only the name,
            // compared case-insensitively with invariant culture, and the parameters count.
            bool areEqual = a.Name.Equals(b.Name, StringComparison.InvariantCultureIgnoreCase)
                && CompareParams(a, b);
	        return areEqual;
	    }

        private static bool CompareParams(MethodSettings a, MethodSettings b)
        {
            // A size mismatch ends the check early. Otherwise each parameter of a must be found in
            // b at the same position. Because the sizes are equal, this compares the lists one way
            // only.
            if (a.ParameterSettings.Size != b.ParameterSettings.Size)
                    return false;

            foreach (IParameterSettings setting in a.ParameterSettings)
            {
                 IParameterSettings otherSetting = b.ParameterSettings.FindSetting(setting);
                
                if(otherSetting == null)
                {
                    return false;
                }

                if (otherSetting.Position != setting.Position)
                    return false;

            }

            return true;
        }

	    public override object Clone()
	    {
            // The constructor rebuilds parameters from the cloned mapping's query fields.
            MethodSettings copy = 
                new MethodSettings(Comment, Name, RegionName, IsStatic, MappingReference != null? MappingReference.Clone() as IEntityMapping : null, 
                    ReturnType != null ? ReturnType.Clone() as IReturnTypeSettings:null);

            // This overwrites the rebuilt parameters with a copy of the current ones, so changes
            // made after construction carry over to the clone.
            copy.ParameterSettings = ParameterSettings != null? ParameterSettings.Clone() as ISettingsCollection<IParameterSettings> : null;
	        return copy;
	    }

        public bool Equals(IMethodSettings other)
        {
            if (other == null)
                return false;

            return GetHashCode() == other.GetHashCode();
        }
    }
}
