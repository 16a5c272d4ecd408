/*
 * Presents database project settings as a project view model. The constructor hands the settings
 * to the base class, then stores them through ModelDatabaseProjectSettings, whose setter also
 * copies them to Data, and sets the model type to DATABASE.
 */
using IxvaTro.DomainViewModel.SolutionViewModel;
using IxvaTro.DomainViewModel;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Settings;

namespace Services.DomainViewModel.SolutionViewModel
{
    public class DatabaseProjectViewModel: ProjectViewModel
    {
        IDatabaseProjectSettings modelDatabaseProjectSettings;
        #region ConstructorInitializations
        public DatabaseProjectViewModel(IDatabaseProjectSettings databaseProjectSettings):base(databaseProjectSettings)
        {
            ModelDatabaseProjectSettings = databaseProjectSettings;
            ModelType = ViewModelType.DATABASE;
        } 

       
        #endregion

        #region Properties
        public IDatabaseProjectSettings ModelDatabaseProjectSettings
        {
            get
            {
                return modelDatabaseProjectSettings;
            }
            // Assigning here keeps Data and this property pointing at the same settings object.
            internal set
            {
                modelDatabaseProjectSettings = value;
                Data = modelDatabaseProjectSettings;
            }
        } 
        #endregion
    }
}
