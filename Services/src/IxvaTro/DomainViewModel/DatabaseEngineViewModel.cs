/*
 * Holds a database's name, description, type, provider list and selected provider as a
 * serializable view model. Text and DatabaseName read and write the same field, so setting either
 * one changes what the other returns.
 */
using System;
using IxvaTro.DomainViewModel.DatabaseSetupViewModel;
using Common.Exceptions;
using System.Xml.Schema;
using System.Xml.Serialization;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.DomainViewModel.DatabaseSetupViewModel.Interfaces;
using DBCommon.Common;

namespace IxvaTro.DomainViewModel
{
    [Serializable]
    public class DatabaseEngineViewModel : ViewModel, IDatabaseEngineViewModel
    {
        private string databaseName;
        private string databaseDescription;
        private Common.Types.DatabaseType databaseType;
        /// <summary>
        /// Starts as an empty list, so callers can add providers at once; the Providers setter can
        /// still replace it, including with null.
        /// </summary>
        private IViewModelList<IDatabaseProvidersViewModel> providers = new ViewModelList<IDatabaseProvidersViewModel>();
        private IDbProvider selectedDbProvider;

        /// <summary>
        /// Shares databaseName with DatabaseName, so the tree label and the database name always
        /// show the same value.
        /// </summary>
        public override string Text
        {
            get { return databaseName; }
            set { databaseName = value; }
        }
        public string DatabaseName
        {
            get { return databaseName; }
            set { databaseName = value; }
        }

        public string DatabaseDescription
        {
            get { return databaseDescription; }
            set { databaseDescription = value; }
        }

        public IViewModelList<IDatabaseProvidersViewModel> Providers
        {
            get { return providers; }
            set { providers = value; }
        }

        public Common.Types.DatabaseType DatabaseType
        {
            get { return databaseType; }
            set { databaseType = value; }
        }

        public IDbProvider SelectedDbProvider
        {
            get { return selectedDbProvider; }
            set { selectedDbProvider = value; }
        }
    }
}
