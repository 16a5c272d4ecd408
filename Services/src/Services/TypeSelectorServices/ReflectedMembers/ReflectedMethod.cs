/*
 * Describes a reflected method by its parameters and return type, on top of ReflectedMember. The
 * five-argument constructor does the setup; the six-argument one chains to it and then replaces
 * the default return type.
 */
using System;
using System.Collections.Generic; 
using Common.Exceptions;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

namespace Services.TypeSelectorServices.ReflectedMembers
{
    [Serializable()]
    public class ReflectedMethod : ReflectedMember, IReflectedMethod
	{
		private string returnType;
        private IList<IReflectedParameter> parameters;

        public ReflectedMethod(string text, string name, IList<IReflectedParameter> parameters, string returnType, ReflectedMemberType type, Visibility vis)
			: this(text, name, parameters, type, vis)
		{
			this.returnType = returnType;
		}

        public ReflectedMethod(string text, string name, IList<IReflectedParameter> parameters, ReflectedMemberType type, Visibility vis)
            : base(text, name, name, "", type, vis)
		{
			// A null parameter list becomes an empty one, and the return type defaults to
			// "System.Void". The base receives the name as both name and full name.
			this.parameters =  parameters != null ? parameters : new List<IReflectedParameter>();
			returnType = typeof(void).FullName;	
		}
        public string ReturnType
		{
			get { return returnType; }
			set { returnType = value; }
		}
        public IList<IReflectedParameter> Parameters
        {
            get { return parameters; }
        }
	}
}
