// Contains mappings that have queries.
using System;
using IxvaTro.SystemMappings.Fields;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Entities;
using Common.Types;

namespace Services.DomainViewModel.SolutionViewModel.GroupNodes
{
    public class QueryGroupViewModel<S> : EntityMappingGroupViewModel<S>
        where S : EntityMappingViewModel
    {
        /// <summary>
        /// Names the group after the query type of the mapping's query end, using Source for
        /// QueryToType mappings and Destination otherwise, the same rule the base class uses.
        /// </summary>
        public QueryGroupViewModel(IEntityMapping mapping)
            : base(mapping)
        {
            IQueryEntity qe = null;
            if (mapping.EntityMappingType == EntityMappingType.QueryToType)
            {
                qe = mapping.Source as IQueryEntity;
            }
            else
            {
                qe = mapping.Destination as IQueryEntity;
            }
            // Enum.GetName turns the QueryType value into its member name. If the chosen end is
            // not an IQueryEntity, qe is null and this line throws.
            Text = Enum.GetName(typeof(QueryType), qe.QueryType);
        }
    }
}
