/*
 * Groups entity mappings under one node and keeps, beside the mapping list, the complex-type end
 * and the query-entity end of each mapping. The ends are chosen by direction: a QueryToType
 * mapping has the query as Source and the complex type as Destination, and any other type has them
 * the other way round. Adding and removing update all three lists in step.
 */
using System.Collections.Generic;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Entities;
using IxvaTro.SystemMappings.Mapping;
using IxvaTro.SystemMappings.Fields;
using Common.Types;

namespace Services.DomainViewModel.SolutionViewModel.GroupNodes
{
    public class EntityMappingGroupViewModel<S> : NodeGroupViewModel<S> where S : EntityMappingViewModel
    {
        public List<IComplexTypeField> ComplexTypes { get; private set; }
        public List<IEntityMapping> EntityMappings { get; private set; }
        public List<IQueryEntity> QueryEnities { get; private set; }

        /// <summary>
        /// The lists must exist before the first mapping is added, so initialisation has to run
        /// first.
        /// </summary>
        public EntityMappingGroupViewModel(IEntityMapping m)
        {
            InitializeCollections();
            AddEntityMapping(m);
        }

        private void InitializeCollections()
        {
            ComplexTypes = new List<IComplexTypeField>();
            EntityMappings = new List<IEntityMapping>();
            QueryEnities = new List<IQueryEntity>();
        }

        public void AddEntityMapping(IEntityMapping mapping)
        {
            EntityMappings.Add(mapping);

            // An end of the wrong type becomes null through the as cast and is still added, which
            // keeps the three lists the same length.
            if (mapping.EntityMappingType == EntityMappingType.QueryToType)
            {
                ComplexTypes.Add(mapping.Destination as ComplexTypeField);
                QueryEnities.Add(mapping.Source as IQueryEntity);
            }
            else
            {
                ComplexTypes.Add(mapping.Source as ComplexTypeField);
                QueryEnities.Add(mapping.Destination as IQueryEntity);
            }
        }

        public void RemoveEntityMapping(IEntityMapping mapping)
        {
            // List.Remove drops only the first equal entry. When two mappings share a complex
            // type, removing one mapping takes out one shared entry and leaves the other.
            EntityMappings.Remove(mapping);

            if (mapping.EntityMappingType == EntityMappingType.QueryToType)
            {
                ComplexTypes.Remove(mapping.Destination as ComplexTypeField);
                QueryEnities.Remove(mapping.Source as IQueryEntity);
            }
            else
            {
                ComplexTypes.Remove(mapping.Source as ComplexTypeField);
                QueryEnities.Remove(mapping.Destination as IQueryEntity);
            }
        }
    }
}
