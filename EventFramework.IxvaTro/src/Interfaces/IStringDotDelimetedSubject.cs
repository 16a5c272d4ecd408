namespace EventFramework.IxvaTro.Interfaces
{
	/// <summary>
	/// A string subject segment of a dot-delimited subject.
	/// </summary>
	public interface IStringDotDelimetedSubject : IStringSubject
	{
	}
}
