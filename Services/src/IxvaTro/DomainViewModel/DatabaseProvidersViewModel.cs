/*
 * Holds one database provider for display in the view-model layer: a name, a description and the
 * IDbProvider object it stands for. Text reads and writes the same field as ProviderName, so
 * setting either one changes what the other returns. Data returns whatever was last assigned
 * through DBProvider, or null before that. The parameterless constructor leaves every field null,
 * so a caller must fill ProviderName and DBProvider before the model shows anything.
 */
using System;
using System.ComponentModel;
using IxvaTro.DomainViewModel;
using BusinessServices;
using DBCommon.Common;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.SystemMappings.ManagedTypes.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.DomainViewModel.SolutionViewModel;
using IxvaTro.SystemMappings.ManagedTypes;
using Services;
using EventFramework.IxvaTro.SystemEvents;
using Services.DomainViewModel;

namespace IxvaTro.DomainViewModel
{
    /// <summary>
    /// A ViewModel that represents a database provider.
    /// </summary>
    [Serializable]
    public class DatabaseProvidersViewModel : ViewModel, DatabaseSetupViewModel.Interfaces.IDatabaseProvidersViewModel, IxvaTro.DomainViewModel.Interfaces.IViewModel, IxvaTro.DomainViewModel.Interfaces.IPresentableViewModel, IEquatable<IxvaTro.DomainViewModel.Interfaces.IViewModel>, IDisposable
    {
        /// <summary>
        /// Backing field shared by ProviderName and Text; it stays null until one of them is set.
        /// </summary>
        private string providerName;
        private string providerDescription;
        /// <summary>
        /// Backing field shared by DBProvider and the Data getter, so Data always reflects the
        /// provider assigned through DBProvider.
        /// </summary>
        private DBCommon.Common.IDbProvider dbProvider;
        public string ProviderName
        {
            get { return providerName; }
            set { providerName = value; }
        }
        public string ProviderDescription
        {
            get { return providerDescription; }
            set { providerDescription = value; }
        }
        /// <summary>
        /// Browsable(true) lets a property grid show this value; reading it returns the same object
        /// as DBProvider.
        /// </summary>
        [Browsable(true)]
        public override object Data
        {
            get
            {
                return dbProvider;
            }
            set
            {
            }
        }
        /// <summary>
        /// Browsable(true) lets a property grid show this value; the getter and setter work on
        /// providerName, the same field ProviderName uses.
        /// </summary>
        [Browsable(true)]
        public override string Text
        {
            get
            {
                return providerName;
            }
            set
            {
                providerName = value;
            }
        }
        public override bool OnDrop(IViewModel aSourceModel)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void OnDoubleClick()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void OnDeleted()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void OnModified()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void OnDrag()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void OnMouseOver()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void OnClicked()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void OnLabelEdited(ref bool cancel, string label)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        /// <summary>
        /// Typed access to the provider. In this class its setter is the only way to change what
        /// Data returns.
        /// </summary>
        public IDbProvider DBProvider
        {
            get { return dbProvider; }
            set { dbProvider = value; }
        }

        /// <summary>
        /// Leaves all three fields null; the properties are filled in afterwards.
        /// </summary>
        public DatabaseProvidersViewModel()
        { }
    }
}
