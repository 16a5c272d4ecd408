/*
 * Declares a single call that fills properties from untyped domain data.
 */
using System;

namespace IxvaTro.DomainViewModel.Interfaces
{
	/// <summary>
	/// 
	/// IViewPropertyModel
	/// 
	/// </summary>

	public interface IViewPropertyModel
	{
		void InitializeProperties(Object domainData);
	}
}
