using System;
using System.Collections.Generic;
using IxvaTro.DomainViewModel.Interfaces;
using Common.Utilities;
using IxvaTro.DomainViewModel;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;
using Services.TypeSelectorServices.ReflectedMembers;

namespace Services.DomainViewModel.TypeSelectorViewModel
{
    /// <summary>
    /// Represents an assembly view model for an instance of a IReflectedAssembly
    /// </summary>
    [Serializable]
    public class AssemblyViewModel : TreeViewModel
    {
        #region Fields
        private IReflectedAssembly assembly;
        #endregion

        #region Properties
        /// <summary>
        /// Sums the list sizes over all namespaces. For example, namespaces holding 3 and 4 types
        /// give 7. A type listed under two keys is counted twice.
        /// </summary>
        public int NumberOfTypes
        {
            get
            {
                var numberOfTypes = 0;
                foreach (IList<IReflectedType> value in assembly.NamespaceDictionary.Values)
                {
                    numberOfTypes += value.Count;
                }

                return numberOfTypes;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or Sets the fullname of the AssemblyViewModel model
        /// </summary>
        public string FullName
        {
            get { return assembly.FullName; }

            set
            {
                // Writes straight through to the wrapped assembly. The node Text set in InitModel
                // is not updated.
                assembly.FullName = value;
            }
        }

        /// <summary>
        /// Get All the types in the assembly, this might have a few duplicates
        /// </summary>
        public IList<IReflectedType> AllTypes
        {
            get { return assembly.AllTypes; }
        }

        /// <summary>
        /// Gets the reflected assembly
        /// </summary>
        public IReflectedAssembly Assembly
        {
            get
            {

                return assembly;
            }
        }
        /// <summary>
        /// Gets or Sets the reflected namespace dictionary
        /// </summary>
        public IDictionary<string, IList<IReflectedType>> NamespaceDictionary
        {
            get { return assembly.NamespaceDictionary; }
            // Replaces the dictionary on the wrapped assembly only. The namespace children built
            // in InitModel are not rebuilt.
            set
            {
                assembly.NamespaceDictionary = value;
            }
        }
       
        /// <summary>
        /// Gets and Sets the Name of the assembly model.
        /// </summary>
        public string Name
        {
            get
            {

                return assembly.Name;
            }
            set
            {
                assembly.Name = value;
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Initialize the model of this assembly view model.
        /// </summary>
        private  void InitModel()
        {
            // The hourglass is disposed when the block exits, even if building a child throws.
            using (new HourGlass())
            {
                ModelType = ViewModelType.ASSEMBLY;

                Text = assembly.Name;
                // Adds one NamespaceViewModel per dictionary key. This runs once, at construction.
                foreach (var referenceKeyValue in assembly.NamespaceDictionary)
                {
                    var folder = new NamespaceViewModel(referenceKeyValue.Key, referenceKeyValue.Value);
                    Children.Add(folder);
                }
            }

        } 
        #endregion

        #region Constructor Definitions
        /// <summary>
        /// Constructor that takes a reflected assmbly as parameter.
        /// </summary>
        /// <param name="assembly"></param>
        public AssemblyViewModel(IReflectedAssembly assembly)
        {
            // Must be assigned before InitModel, which reads it. A null assembly makes InitModel
            // throw.
            this.assembly = assembly;
            IconIndex = 0;
            SelectedIconIndex = 0;

           
            InitModel();
        } 
        #endregion


        #region Overrriden
        /// <summary>
        /// Returns the base hash code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool AllowEdit()
        {
            return false; 
        }

        /// <summary>
        /// Assembly nodes offer no menu options.
        /// </summary>
        public override void ConstructMenuOptions()
        {
        }


        #endregion

    }
}
