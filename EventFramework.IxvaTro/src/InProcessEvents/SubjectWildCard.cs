using System;
using System.Runtime.InteropServices;

using EventFramework.IxvaTro.Interfaces;


namespace EventFramework.IxvaTro.InProcessEvents
{
	/// <summary>
	/// Delegate call back object.  Used to determine if a wild card character
	/// is in a subject collection.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	internal class SubjectWildCard: BaseSubjectCallBack
	{
		//Private data
		private bool isWildCard = false;
		internal SubjectWildCard():base(new DotDelimeter())
		{
		}

		public bool IsWildCard
		{
			get
			{
				return isWildCard;
			}
			set
			{
				isWildCard = value;
			}
		}

		public override void ProcessSubject(ISubject aSubject)
		{
			// Only a subject whose whole value is "*" counts as a wildcard. Setting Done skips the
			// rest of the collection.
			if(aSubject.Value.ToString().Equals("*"))
			{
				IsWildCard = true;
				Done = true;
			}
		}
	}
}
