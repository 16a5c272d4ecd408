/*
 * Represents a reflected constructor through the ReflectedMethod constructor that takes no return
 * type, so its ReturnType is "System.Void".
 */
using System;
using System.Collections.Generic;
using Common.Exceptions;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

namespace Services.TypeSelectorServices.ReflectedMembers
{
    [Serializable()]
    public class ReflectedConstructor : ReflectedMethod
	{
        public ReflectedConstructor(string text, string name, IList<IReflectedParameter> parameters, ReflectedMemberType type, Visibility vis)
			: base(text, name, parameters, type, vis)
		{
		}
	}
}
