/*
 * Reads the managed app list from a local JSON file, turns it into AppPackage objects and exposes
 * them as three status-filtered lists for binding. LoadAppData drives the flow: getAppList
 * deserializes the text, AppPackage.getAppData builds packages, and UpdatePackageStatus splits
 * them and raises change notifications. FindPackage reloads the file before each lookup.
 */
using Framework.AppDebug;
using Framework.Constants;
using Framework.Utilities;
using VelsaBex.Models;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace VelsaBex.ViewModels
{
    public class AppPackageViewModel : INotifyPropertyChanged
    {
        IEnumerable<AppPackage> _packages;
        IEnumerable<AppPackage> _newPackages;
        IEnumerable<AppPackage> _updatePackages;
        IEnumerable<AppPackage> _installedPackages;

        AppPackage _selectedPackage;

        public AppPackageViewModel()
        {
            // Loading is started but not awaited, so the constructor returns before the file is
            // read and the three lists stay null until UpdatePackageStatus notifies.
            LoadAppData();
        }

        // Method to load managed app list in local file, called ManagedApps
        async Task LoadAppData()
        {
            try
            {
                AppPackageData[] appDataArray = null;
                string managedAppDataJsonStr = null;

                bool appPackageFileExists = await DataStore.ContainsFile(LocalDataConstants.AppList);

                // When the file is absent, earlier package data is kept and no notification is
                // raised.
                if (appPackageFileExists)
                {
                    managedAppDataJsonStr = await DataStore.ReadValueFromLocalFileAsync(LocalDataConstants.AppList);
                    appDataArray = getAppList(managedAppDataJsonStr);
                    _packages = AppPackage.getAppData(appDataArray);
                    UpdatePackageStatus();
                }
            }
            catch (Exception e)
            {
                // Read and parse failures are logged and swallowed, so callers such as FindPackage
                // see no exception from loading.
                AppLogger.Instance.WriteLogData("Exception caught in LoadAppData() : " + e.Message);
            }
        }

        public AppPackageData[] getAppList(string managedAppDataJsonStr)
        {
            // A JSON text of null yields a null array rather than an exception.
            return JsonConvert.DeserializeObject<AppPackageData[]>(managedAppDataJsonStr);
        }

        public void UpdatePackageStatus()
        {
            // ToList takes a snapshot per status; packages marked Unknown land in none of the
            // three lists.
            _newPackages = _packages.Where(p => p.Status == AppPackageStatus.New).ToList();
            _updatePackages = _packages.Where(p => p.Status == AppPackageStatus.Update).ToList();
            _installedPackages = _packages.Where(p => p.Status == AppPackageStatus.Installed).ToList();

            // These strings must match the property names exactly or bound views will not refresh.
            NotifyPropertyChanged("NewPackages");
            NotifyPropertyChanged("UpdatePackages");
            NotifyPropertyChanged("InstalledPackages");
        }

        public IEnumerable<AppPackage> NewPackages
        {
            get { return _newPackages; }
        }

        public IEnumerable<AppPackage> UpdatePackages
        {
            get { return _updatePackages; }
        }

        public IEnumerable<AppPackage> InstalledPackages
        {
            get { return _installedPackages; }
        }

        public async Task<AppPackage> FindPackage(string id)
        {
            try
            {
                await LoadAppData();
                // Ids are compared after trimming both sides, so " app1 " matches "app1"; a null
                // id or a never-loaded package list throws here and the catch returns null.
                return _packages.Where(p => p.Id.Trim() == id.Trim()).FirstOrDefault();
            }
            catch (Exception e)
            {
                AppLogger.Instance.WriteLogData("Exception caught : " + e.Message);
                return null;
            }
        }

        public AppPackage SelectedPackage
        {
            get { return _selectedPackage; }

            set
            {
                _selectedPackage = value;

                NotifyPropertyChanged("SelectedPackage");
            }

        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so the check avoids invoking it.
            if (PropertyChanged != null)
                PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
        }
    }
}
