/*
 * View model for a complex type outside management that passes its arguments unchanged to
 * TypesViewModel and, like that base, refuses editing and deletion.
 */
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
    public class UnManagedComplexTypeViewModel : TypesViewModel
    {
        #region constructors
        [Browsable(false)]
        public UnManagedComplexTypeViewModel(IComplexTypeField complexType, string mappingId,string aUserTrackingInfo)
            : base(complexType, mappingId, aUserTrackingInfo)
        {
        }
        #endregion

        #region methods
        /// <summary>
        /// Unmanaged Types are not Editable
        /// </summary>
        /// <returns></returns>
        public override bool AllowEdit()
        {
            // Repeats the base answer so the refusal holds even if TypesViewModel's answer
            // changes.
            return false;
        }

        /// <summary>
        /// Unmanaged types are not delete able
        /// </summary>
        /// <returns></returns>
        public override bool AllowDelete()
        {
            // Repeats the base answer so nodes of this kind stay undeletable on their own terms.
            return false;
        }
        #endregion
    }
}
