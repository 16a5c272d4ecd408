/*
 * Holds the separator string that subject collections put between subjects when they render
 * themselves as text.
 */
using System.Runtime.InteropServices;

using EventFramework.IxvaTro.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents
{
	/// <summary>
	/// Subject delimeter class.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	internal class SubjectDelimeter:ISubjectDelimeter
	{
		//Private data
		private	string	delimeter;

		#region ISubjectDelimeter Members

		/// <summary>
		/// Virtual so subclasses can supply a fixed separator; otherwise it stays null until set.
		/// </summary>
		public virtual string Delimeter
		{
			get
			{
				return delimeter;
			}
			set
			{
				delimeter = value;
			}
		}
		
		#endregion
	}
}
