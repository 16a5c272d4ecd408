/*
 * Saves and loads solution and project settings through serializers chosen by StorageFormat. Only
 * an XML serializer is registered. Each store or retrieve call finds the serializer, reads or
 * writes the file, and then announces the result on PublishSubscribeManager as a
 * "StorageService.*.Saved" or "*.Loaded" event. A failure inside a call is first published as a
 * "StorageService.Error" event and then thrown again wrapped in a StorageException, so callers
 * catch one exception type. The overloads without a format use XML and a path taken from the
 * settings, and saving a solution also saves each of its projects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BusinessServices.StorageService.Exceptions;
using BusinessServices.StorageService.Serializers.Interfaces;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services;
using BusinessServices.StorageService.Interfaces;

namespace BusinessServices.StorageService
{
    public class StorageService : BusinessApplicationService, IStorageService
    {
        #region Fields

        /// <summary>
        /// Filled in the constructor; every store and retrieve method looks up its serializer here
        /// by format.
        /// </summary>
        private IDictionary<StorageFormat, IDomainSerializer> serializers;
        /// <summary>
        /// Suffix that BackupProject appends to a project's Path. It starts as ".back" and can be
        /// changed through BackupPostFix before a backup.
        /// </summary>
        private string backupPostFix;

        #endregion

        #region ctors

        public StorageService()
        {
            BackupPostFix = ".back";
            serializers = new Dictionary<StorageFormat, IDomainSerializer>();
            // StorageFormat has only the XML value, so this one entry covers every format a caller
            // can pass.
            serializers.Add(StorageFormat.XML, new BusinessServices.StorageService.Serializers.XmlSerializer());
        }

        #endregion

        #region IStorageService Members

        public string BackupPostFix
        {
            get { return backupPostFix; }
            set { backupPostFix = value; }
        }

        /// <summary>
        /// Writes only when a serializer exists for the format and the runtime type is exactly
        /// DatabaseProjectSettings. GetType().Equals is used, so a subclass is not matched. With no
        /// serializer, or any other settings type, the call returns without writing and without
        /// publishing anything.
        /// </summary>
        public void StoreProject(string path, IProjectSettings settings, StorageFormat format)
        {
            try
            {
                IDomainSerializer serializer;
                if (serializers.TryGetValue(format, out serializer))
                {
                    //Split based on settings type
                    if (settings.GetType().Equals(typeof(DatabaseProjectSettings)))
                    {
                        serializer.Serialize(path, (IDatabaseProjectSettings)settings);
                        // The "Project.Saved" event is published only after Serialize returns, so
                        // subscribers never hear of a save that threw.
                        SystemEvent pubsubevent = new SystemEvent("StorageService.Project.Saved");
                        pubsubevent.AddArgument("ProjectSettings", settings);
                        PublishSubscribeManager.GetService().Publish(pubsubevent);
                    }
                }
            }
            catch (Exception e)
            {
                // Publish a storage error event
                PublishStorageErrorEvent(e);
                // throw StorageException
                throw new StorageException("Failed to save project " + settings.Name + ": " + e.Message, e);
            }
        }

        public void StoreProject(IProjectSettings settings)
        {
            // Uses the project's own Path and XML. StoreSolution makes this same call for each of
            // its projects.
            StoreProject(settings.Path, settings, StorageFormat.XML);
        }

        /// <summary>
        /// Writes a copy of the project beside its file, so "a.xml" is backed up as "a.xml.back";
        /// settings.Path still points at the project's own file afterwards.
        /// </summary>
        public void BackupProject(IProjectSettings settings)
        {
            // Specific to Xml formatting
            StoreProject(settings.Path + BackupPostFix, settings, StorageFormat.XML);
        }

        /// <summary>
        /// Writes the solution file first, then each project to its own Path in XML, whatever
        /// format was passed. "Solution.Saved" is published only after all of these succeed. If a
        /// project fails, StoreProject publishes an error and throws; this catch then publishes a
        /// second error event and wraps that StorageException in another one.
        /// </summary>
        public void StoreSolution(string path, ISolutionSettings settings, StorageFormat format)
        {
            try
            {
                IDomainSerializer serializer;
                // An unknown format makes the whole call do nothing, with no exception and no
                // event. The retrieve methods throw in that case instead.
                if (serializers.TryGetValue(format, out serializer))
                {
                    serializer.Serialize(path, settings);
                    foreach (IProjectSettings p in settings.Projects)
                    {
                        StoreProject(p);
                    }
                    SystemEvent pubsubevent = new SystemEvent("StorageService.Solution.Saved");
                    pubsubevent.AddArgument("SolutionSettings", settings);
                    PublishSubscribeManager.GetService().Publish(pubsubevent);
                }
            }
            catch (Exception e)
            {
                // Publish a storage error event
                PublishStorageErrorEvent(e);
                // throw StorageException
                throw new StorageException("Failed to save solution " + settings.Name + ": " + e.Message, e);
            }
        }

        /// <summary>
        /// Writes to settings.SolutionPath. RetrieveSolution sets that to the file it read, so
        /// loading and then calling this overwrites the same file.
        /// </summary>
        public void StoreSolution(ISolutionSettings settings)
        {
            // Specific to Xml formatting
            StoreSolution(settings.SolutionPath.FullName, settings, StorageFormat.XML);
        }

        /// <summary>
        /// mapping starts as an empty DatabaseProjectSettings, so the catch can still read a Name
        /// if Deserialize throws before assigning it. An unknown format throws ArgumentException
        /// inside the try. That also reaches the caller as a StorageException, after an error
        /// event.
        /// </summary>
        public IProjectSettings RetrieveDatabaseProject(string path, StorageFormat format)
        {
            IDomainSerializer serializer;
            IProjectSettings mapping = new DatabaseProjectSettings();
            try
            {
                if (serializers.TryGetValue(format, out serializer))
                {
                    serializer.Deserialize(path, out mapping);
                    SystemEvent pubsubevent = new SystemEvent("StorageService.Project.Loaded");
                    pubsubevent.AddArgument("ProjectSettings", mapping);
                    PublishSubscribeManager.GetService().Publish(pubsubevent);
                }
                else
                {
                    throw new ArgumentException("Invalid argument for StorageFormat in StorageService.RetrieveDatabaseProject. " +
                        "Serializer '" + format + "' does not exist.");
                }
            }
            catch (Exception e)
            {
                // Publish a storage error event
                PublishStorageErrorEvent(e);
                // throw StorageException
                throw new StorageException("Failed to retrieve project " + mapping.Name + ": " + e.Message, e);
            }
            return mapping;
        }

        public IProjectSettings RetrieveDatabaseProject(string path)
        {
            // Specific to Xml formatting
            return RetrieveDatabaseProject(path, StorageFormat.XML);
        }

        /// <summary>
        /// Follows the same flow as RetrieveDatabaseProject. In addition, SolutionPath is set to a
        /// FileInfo for the path just read, so a later StoreSolution(settings) writes back to that
        /// file.
        /// </summary>
        public ISolutionSettings RetrieveSolution(string path, StorageFormat format)
        {
            IDomainSerializer serializer;
            ISolutionSettings solnsettings = new SolutionSettings();
            try
            {
                if (serializers.TryGetValue(format, out serializer))
                {
                    serializer.Deserialize(path, out solnsettings);
                    solnsettings.SolutionPath = new FileInfo(path);
                    SystemEvent pubsubevent = new SystemEvent("StorageService.Solution.Loaded");
                    pubsubevent.AddArgument("SolutionSettings", solnsettings);
                    PublishSubscribeManager.GetService().Publish(pubsubevent);
                }
                else
                {
                    throw new ArgumentException("Invalid argument for StorageFormat in StorageService.RetrieveSolution. " +
                        "Serializer '" + format + "' does not exist.");
                }
            }
            catch (Exception e)
            {
                // Publish a storage error event
                PublishStorageErrorEvent(e);
                // throw StorageException
                throw new StorageException("Failed to retrieve solution " + solnsettings.Name + ": " + e.Message, e);
            }
            return solnsettings;
        }

        /// <summary>
        /// Always uses the XML serializer and starts from null. For that reason the failure message
        /// is built from the path, not from a project name.
        /// </summary>
        public IProjectSettings RetrieveProject(string path)
        {
            IDomainSerializer serializer;
            IProjectSettings projectSetting = null;
            try
            {
                if (serializers.TryGetValue(StorageFormat.XML, out serializer))
                {
                    serializer.Deserialize(path, out projectSetting);
                    SystemEvent pubsubevent = new SystemEvent("StorageService.Project.Loaded");
                    pubsubevent.AddArgument("ProjectSettings", projectSetting);
                    PublishSubscribeManager.GetService().Publish(pubsubevent);
                }
                else
                {
                    throw new ArgumentException("Invalid argument for StorageFormat in StorageService.RetrieveDatabaseProject. " +
                        "Serializer '" + StorageFormat.XML + "' does not exist.");
                }
            }
            catch (Exception e)
            {
                // Publish a storage error event
                PublishStorageErrorEvent(e);
                // throw StorageException
                throw new StorageException("RetrieveProject(" + path + ") Failed.", e);
            }
            return projectSetting;
        }

        /// <summary>
        /// A null path is stopped here, before any serializer is tried. An error event carrying an
        /// ArgumentException is published by hand, with the same event name and argument key that
        /// PublishStorageErrorEvent uses, and then a StorageException wraps it. Concatenating the
        /// null path gives an empty string, so the message reads "Failed to retrieve solution : ".
        /// </summary>
        public ISolutionSettings RetrieveSolution(string path)
        {
            // Failsafe for null.
            if (path == null)
            {
                SystemEvent pubsubevent = new SystemEvent("StorageService.Error");
                ArgumentException exception = new ArgumentException("Null path exception.");
                pubsubevent.AddArgument("StorageException", exception);
                PublishSubscribeManager.GetService().Publish(pubsubevent);
                throw new StorageException("Failed to retrieve solution " + path + ": ", exception);
            }

            // Specific to Xml formatting
            return RetrieveSolution(path, StorageFormat.XML);
        }
        #endregion

        #region AbstractService Members

        public override void InitService()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void StopService()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool IsSingleton
        {
            get { return true; }
        }

        #endregion

        /// <summary>
        /// Nested in the service, so code outside it names this type StorageService.StorageFormat.
        /// XML is its only value and the key of the only serializer.
        /// </summary>
        public enum StorageFormat
        {
            XML
        }

        /// <summary>
        /// Used by every catch block. The "StorageException" argument carries whatever exception
        /// was caught, which need not be a StorageException. The event goes out before the wrapping
        /// exception is thrown.
        /// </summary>
        private void PublishStorageErrorEvent(Exception e)
        {
            SystemEvent pubsubevent = new SystemEvent("StorageService.Error");
            pubsubevent.AddArgument("StorageException", e);
            PublishSubscribeManager.GetService().Publish(pubsubevent);
        }
    }
}
