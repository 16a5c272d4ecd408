namespace EventFramework.IxvaTro.Interfaces
{
	/// <summary>
	/// The "." delimiter between the segments of a subject such as "Project.Mapping.Added".
	/// </summary>
	public interface IDotDelimeter : ISubjectDelimeter
	{
	}
}
