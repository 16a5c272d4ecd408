namespace Services.DomainViewModel.ListViewModel.Interfaces
{
	/// <summary>
	/// One cell of a list view row.
	/// </summary>
	public interface IColumnViewModel : IxvaTro.DomainViewModel.Interfaces.IViewModel
    {
    }
}
