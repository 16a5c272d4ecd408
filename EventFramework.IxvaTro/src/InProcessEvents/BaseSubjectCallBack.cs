using System.Runtime.InteropServices;

using EventFramework.IxvaTro.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents
{
	/// <summary>
	/// This is the base for callbacks run by IteratorOnSubjects. Once a callback sets Done,
	/// iteration stops after the current subject.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	internal abstract class BaseSubjectCallBack:ISubjectCallBack
	{
		//Done is used for a condition where the callback may return early, and 
		//forgo any additional call backs.
		private bool done = false;
		private ISubjectDelimeter	delimeter;

		public abstract void ProcessSubject(ISubject aSubject);

		#region Properties
		public bool Done
		{
			get
			{
				return done;
			}
			set
			{
				done = value;
			}
		}

		protected ISubjectDelimeter Delimeter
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
		#region Constructors
		protected BaseSubjectCallBack(ISubjectDelimeter aDelimeter)
		{
			Delimeter = aDelimeter;
		}

		#endregion
	}
}
