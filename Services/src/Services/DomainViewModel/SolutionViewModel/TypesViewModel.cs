using System;
using System.ComponentModel;
using System.Security;
using BusinessServices.CrossDomainService.Interfaces;
using Common;
using Common.Interfaces;
using Common.Types;
using EventFramework.IxvaTro;
using static EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate;
using EventFramework.IxvaTro.SystemEvents;
using EventFramework.IxvaTro.SystemEvents.Interfaces;
using log4net;
using IxvaTro.DomainViewModel;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.ManagedTypes;
using IxvaTro.SystemMappings.ManagedTypes.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services.ManagedTypeService.Interfaces;

namespace Services.DomainViewModel.SolutionViewModel
{
    /// <summary>
    /// ViewModel for a User Type
    /// </summary>
    public class TypesViewModel : ComplexTypeViewModel
    {
        #region construction
        /// <summary>
        /// The base constructor runs Initialize and subscribes, but calls this class's empty
        /// ConstructMenuOptions, so these nodes have no menu. Assignment events are received and
        /// ignored by the empty override, while renames still go through the base TypeRenamed.
        /// </summary>
        [Browsable(false)]
        public TypesViewModel(IComplexTypeField complexType, string mappingId,string aUserTrackingInfo)
            : base(complexType, mappingId, aUserTrackingInfo)
        {
        }
        #endregion construction

        #region construction
        /// <summary>
        /// Use Construct Menu Options to add options
        /// </summary>
        public override void ConstructMenuOptions()
        {
        }
        #endregion construction

        #region event handling
        /// <summary>
        /// Called when a complexType assigned event occurs ...
        /// </summary>
        /// <param name="se">a system event with a MappingId and ComplexTypeField argument</param>
        protected override void ComplexTypeAssigned(SystemEvent se)
        {
        }

        /// <summary>
        /// Types are not allowed to be deleted or updated
        /// </summary>
        /// <returns></returns>
        public override bool AllowEdit()
        {
            return false;
        }

        /// <summary>
        /// Types cannot be removed
        /// </summary>
        /// <returns></returns>
        public override bool AllowDelete()
        {
            // Type nodes can never be removed from the tree.
            return false;
        }
        #endregion event handling
    }
}
