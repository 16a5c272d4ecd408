/*
 * Base view model whose constructor hands the domain data to the abstract InitializeProperties, so
 * the derived override runs before the derived constructor body has run.
 */
using IxvaTro.DomainViewModel.Interfaces;

namespace IxvaTro.DomainViewModel
{
    public abstract class ViewPropertyModel : IViewPropertyModel
    {
        public ViewPropertyModel(object domainData)
        {
            InitializeProperties(domainData);
        }

        #region IViewPropertyModel Members

        public abstract void InitializeProperties(object domainData);

        #endregion
    }
}
