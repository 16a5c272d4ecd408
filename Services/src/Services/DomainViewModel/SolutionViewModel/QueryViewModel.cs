/*
 * Presents a query entity as a tree node that stays current through a publish/subscribe event and
 * asks the main form to open a query editor. The constructor subscribes to a commit event named
 * after the mapping id, and when that event fires, the query entity is replaced with the one
 * carried in the event. Double-clicking the node and choosing the Edit menu entry both publish the
 * same editor-launch event, with this view model as its argument. DetachSubscriptions must be
 * called to drop the subscription once the node is no longer used.
 */
using System;
using System.ComponentModel;
using IxvaTro.DomainViewModel;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.SystemMappings.Entities;
using IxvaTro.SystemMappings.Entities.Interfaces;
using Common.Types;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;

namespace Services.DomainViewModel.SolutionViewModel
{
    public class QueryViewModel:TreeViewModel 
    {
        private IQueryEntity queryEntity;
        private string mappingId;
        private string mappingName;
        private SystemEvent queryComitted;

        public string MappingName
        {
            get { return mappingName; }
            set { mappingName = value; }
        }
        /// <summary>
        /// Hidden from property grids, unlike MappingName and QueryType.
        /// </summary>
        [Browsable(false)]
        public string MappingId
        {
            get { return mappingId; }
            set { mappingId = value; }
        }

        [Browsable(false)]
        public IQueryEntity QueryEntity
        {
            get { return queryEntity; }
            set { queryEntity = value; }
        }

        /// <summary>
        /// Reads through the entity, so it needs QueryEntity to be non-null.
        /// </summary>
        public QueryType QueryType
        {
            get { return queryEntity.QueryType; }
        }

        public QueryViewModel(IQueryEntity queryEntity,string aMappingId,string aMappingName):base()
        {
            Text = "Query";
            ModelType = ViewModelType.QUERY;
            MappingName = aMappingName;
            this.QueryEntity = queryEntity;
            // mappingId must be set before the event name is built below, because the format reads
            // the field.
            this.MappingId = aMappingId;
            SelectedIconIndex = 2;
            IconIndex = 2;

            queryComitted = new SystemEvent(String.Format("Project.Mapping.{0}.Query.Comitted", mappingId));
            PublishSubscribeManager.GetService().Subscribe(queryComitted, QueryCommitted);
        }

        public override void DetachSubscriptions()
        {
            base.DetachSubscriptions();
            PublishSubscribeManager.GetService().UnSubscribe(queryComitted);
        }

        /// <summary>
        /// If the argument isn't an IQueryEntity, the cast gives null and QueryEntity becomes null.
        /// </summary>
        void QueryCommitted(SystemEvent queryCommitted)
        {
            IQueryEntity q = queryCommitted.GetArgument("QueryEntity") as IQueryEntity;
            this.QueryEntity = q;
        }

        public override bool AllowEdit()
        {
            return false;
        }

        public override void OnDoubleClick()
        {
            using(new HourGlass())
            {
                base.OnDoubleClick();
                SystemEvent aEvent = new SystemEvent("MainForm.LaunchQueryEditor");
                aEvent.AddArgument("ViewModel.Instance", this);
                PublishSubscribeManager.GetService().Publish(aEvent);
            }
        }

        public override void ConstructMenuOptions()
        {
            // Keeps the base menu items and appends Edit after them.
            base.ConstructMenuOptions();
            //add an option to open this query up for edit
            MenuHandler launchEditor = new MenuHandler("Edit", EditQuery);
            this.MenuItems.AddMenuHandler(launchEditor);
        }

        //event handler for selecting the first menu option
        private void EditQuery(object sender, EventArgs e)
        {
            using(new HourGlass())
            {
                SystemEvent aEvent = new SystemEvent("MainForm.LaunchQueryEditor");
                aEvent.AddArgument("ViewModel.Instance", this);
                PublishSubscribeManager.GetService().Publish(aEvent);
            }
        }
    }
}
