using EventFramework.IxvaTro.Interfaces;

namespace EventFramework.IxvaTro.InProcessEvents
{
	/// <summary>
	/// Callback interface used for Subjects
	/// </summary>
	interface ISubjectCallBack
	{
		/// <summary>
		/// Given a subject
		/// </summary>
		/// <param name="aSubject"></param>
		void ProcessSubject(ISubject aSubject);

		/// <summary>
		/// Provides a flag indicating that the 
		/// callback has been processed
		/// </summary>
		bool Done
		{
			// Lets a traversal stop once the callback reports it has finished.
			get;
		}
	}
}
