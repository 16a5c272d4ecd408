namespace EventFramework.IxvaTro.Interfaces
{
	/// <summary>
	/// Provides an abstraction of a Subject Delimeter
	/// </summary>
	public interface ISubjectDelimeter
	{
		/// <summary>
		/// Gets the Delimeter value
		/// </summary>
		string Delimeter
		{
			// The separator text between segments, such as "." for dotted subjects.
			get;
		}
	}
}
