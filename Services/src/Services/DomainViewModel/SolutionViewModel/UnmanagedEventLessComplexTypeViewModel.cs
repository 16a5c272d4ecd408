using System;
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
    public class UnManagedEventLessComplexTypeViewModel : UnManagedComplexTypeViewModel
    {
        #region Construction
        /// <summary>
        /// The base constructor calls the overridden AttachSubscriptions, so this node never
        /// subscribes. Rename and assignment events never reach it.
        /// </summary>
        public UnManagedEventLessComplexTypeViewModel(IComplexTypeField ctf, string mappingId, string aUserTrackingInfo)
            : base(ctf, mappingId, aUserTrackingInfo)
        {
        }
        #endregion

        #region Mouse Clicked and DoubleClick
        /// <summary>
        /// Called when a node is clicked once
        /// This causes the associated model to be shown in the property grid
        /// </summary>
        public override void OnClicked()
        {
            // Only the base click behaviour applies: the model is shown in the property grid.
            base.OnClicked();
        }

        /// <summary>
        /// For not allowed once managed type is loaded
        /// </summary>
        /// <returns></returns>
        public override bool AllowEdit()
        {
            return false;
        }

        /// <summary>
        /// Can't delete once loaded
        /// </summary>
        /// <returns></returns>
        public override bool AllowDelete()
        {
            return false;
        }
        #endregion
        #region AttachSubscriptions
        /// <summary>
        /// Left empty on purpose, so the three event fields stay null and DetachSubscriptions skips
        /// them. OnDoubleClick is also empty, so no panel opens.
        /// </summary>
        protected override void AttachSubscriptions()
        {
            //event sources not hooked
        }
        #endregion
        #region OnDoubleClick
        /// <summary>
        /// allows a viewmodel to specifically handle an on double click
        /// </summary>
        public override void OnDoubleClick()
        {
        }
        #endregion
    }
}
