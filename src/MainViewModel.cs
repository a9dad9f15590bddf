/*
 * Backs the main window. It lists the detected MCOSMOS installations and recently used paths,
 * holds the machine name, the transfer path and the data items to install, and exposes commands
 * that pick folders, add or remove items and run the setup. It listens to its own PropertyChanged,
 * so every property change refreshes the setup command's executability. A change of the MCOSMOS
 * path reads that installation's Geowin.ini and may adopt its existing values and Devices.xml
 * items. A successful setup stores the path as recently used and shuts the application down.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using ConfigureStatusMonitorServer.DataAccess;

namespace ConfigureStatusMonitorServer
{
    internal class MainViewModel : INotifyPropertyChanged
    {
        private string _pathToMCOSMOS;
        private string _pathToMtConnect;
        private string _machineName;
        private bool _iniFileFound;
        private string _existingPathToMtConnect;
        private string _existingMachineName;
        private ObservableCollection<DataItem> _dataItemsToInstall;
        private List<KeyValuePair<string, string>?> _MCOSMOSInstallations;
        public KeyValuePair<string, string>? _selectedMCOSMOSInstallation;

        public string PathToMCOSMOS
        {
            get { return _pathToMCOSMOS; }
            set
            {
                if (Equals(value, _pathToMCOSMOS)) return;
                _pathToMCOSMOS = value;
                OnPropertyChanged();
            }
        }

        public string PathToMtConnect
        {
            get { return _pathToMtConnect; }
            set
            {
                if (Equals(value, _pathToMtConnect)) return;
                _pathToMtConnect = value;
                OnPropertyChanged();
            }
        }

        public string MachineName
        {
            get { return _machineName; }
            set
            {
                if (Equals(value, _machineName)) return;
                _machineName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set only by LoadConfigurationFromMCOSMOS; it reports whether INI\Geowin.ini exists under
        /// the current MCOSMOS path.
        /// </summary>
        public bool IniFileFound
        {
            get { return _iniFileFound; }
            private set
            {
                if (Equals(value, _iniFileFound)) return;
                _iniFileFound = value; OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the value found in the ini at the last path change. It is kept apart from the
        /// editable PathToMtConnect so both can be shown, and it is cleared to empty when no ini
        /// exists.
        /// </summary>
        public string ExistingPathToMtConnect
        {
            get { return _existingPathToMtConnect; }
            private set
            {
                if (Equals(value, _existingPathToMtConnect)) return;
                _existingPathToMtConnect = value;
                OnPropertyChanged();
            }
        }

        public string ExistingMachineName
        {
            get { return _existingMachineName; }
            private set
            {
                if (Equals(value, _existingMachineName)) return;
                _existingMachineName= value;
                OnPropertyChanged();
            }
        }

        public string ApplicationVersion { get; private set; }

        public ObservableCollection<DataItem> DataItemsToInstall
        {
            get { return _dataItemsToInstall; }
            private set
            {
                if (Equals(value, _dataItemsToInstall)) return;
                _dataItemsToInstall = value; OnPropertyChanged();
            }
        }

        /// <summary>
        /// A plain auto-property with no notification; RemoveDataItem removes whichever row it
        /// points to.
        /// </summary>
        public DataItem SelectedDataItem { get; set; }

        /// <summary>
        /// Each entry is a nullable pair whose Value is the installation path; the entries built by
        /// FillExistingInstallations are never null.
        /// </summary>
        public List<KeyValuePair<string, string>?> MCOSMOSInstallations
        {
            get { return _MCOSMOSInstallations; }
            private set
            {
                if (Equals(value, _MCOSMOSInstallations)) return;
                _MCOSMOSInstallations = value;
                OnPropertyChanged();
            }
        }

        public List<string> RecentlyUsedMCOSMOSPaths { get; private set; }

        public KeyValuePair<string, string>? SelectedMCOSMOSInstallation
        {
            get { return _selectedMCOSMOSInstallation; }
            set
            {
                if (Equals(value, _selectedMCOSMOSInstallation)) return;
                _selectedMCOSMOSInstallation = value;
                OnPropertyChanged();
            }
        }
        
        public SetupMtConnectCommand SetupMtConnectCommand { get; private set; }
        public ICommand PickIniFileCommand { get; private set; }
        public ICommand PickTransferPathCommand { get; private set; }
        public ICommand AddDataItem { get; private set; }
        public ICommand RemoveDataItem { get; private set; }
        
        public MainViewModel()
        {
            PropertyChanged += MainViewModel_PropertyChanged;

            InitializeCommands();
            FillApplicationVersion();
            FillExistingInstallations();
            FillDataItemsToInstallWithDefaults();
            FillRecentlyUsedMcosmosPaths();
        }

        private void InitializeCommands()
        {
            // Created before DataItemsToInstall is assigned, so the handler triggered by that
            // assignment can already reach this command.
            SetupMtConnectCommand = new SetupMtConnectCommand();
            SetupMtConnectCommand.InstalledSuccessful += SetupMtConnectCommandOnInstalledSuccessful;
            DataItemsToInstall = new ObservableCollection<DataItem>();
            PickIniFileCommand = new FolderPickerCommand(s => PathToMCOSMOS = s);
            PickTransferPathCommand = new FolderPickerCommand(s => PathToMtConnect = s);
            AddDataItem = new RelayCommand(() =>
            {
                var dataItem = new DataItem();
                var window = new EditDataItemWindow(dataItem);
                // ShowDialog returns a nullable bool, and a closed or cancelled dialog counts as
                // false, so the new item is dropped.
                if (window.ShowDialog().GetValueOrDefault())
                {
                    // Marked so that FillDataItemsToInstallWithDefaults keeps the row when the
                    // defaults are reloaded, and ticked for installation.
                    dataItem.ManuallyAdded = true;
                    dataItem.Install = true;
                    DataItemsToInstall.Add(dataItem);
                }
            });
            RemoveDataItem = new RelayCommand(() =>
            {
                // With nothing selected, Remove receives null and finds no row, so the list stays
                // unchanged.
                DataItemsToInstall.Remove(SelectedDataItem);
            });
        }

        private void SetupMtConnectCommandOnInstalledSuccessful(object sender, EventArgs e)
        {
            // The path is recorded before the application shuts down.
            new RecentlyUsedMcosmosPathsAccess().AddToRecentlyUsedPath(PathToMCOSMOS);
            Application.Current.Shutdown();
        }

        private void MainViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change, including a selection change or a collection swap, can alter
            // what CanExecute sees, so the command is re-queried unconditionally.
            SetupMtConnectCommand?.UpdateCanExecute();
            if (e.PropertyName == nameof(SelectedMCOSMOSInstallation) &&
                SelectedMCOSMOSInstallation != null)
            {
                // Choosing an installation copies its path into PathToMCOSMOS, which re-enters
                // this handler for that property and loads the installation's configuration.
                PathToMCOSMOS = SelectedMCOSMOSInstallation.Value.Value;
            }
            // The property-name test comes first, so the installation list is read only on path
            // changes. A path that matches no entry clears the selection. For example, selecting
            // an entry with path C:\X sets the path to C:\X, which matches, so the selection
            // stays.
            if (e.PropertyName == nameof(PathToMCOSMOS) &&
                MCOSMOSInstallations.All(m => m.Value.Value != PathToMCOSMOS))
            {
                SelectedMCOSMOSInstallation = null;
            }
            if (e.PropertyName == nameof(PathToMCOSMOS))
            {
                LoadConfigurationFromMCOSMOS();
            }
        }

        private void FillExistingInstallations()
        {
            var installations = ExistingMCOSMOSEnumerator.GetExistingMCOSMOSInstallations();
            var nullableList = new List<KeyValuePair<string, string>?>();
            foreach (var installation in installations)
            {
                nullableList.Add(installation);
            }
            MCOSMOSInstallations = nullableList;
            SelectedMCOSMOSInstallation = null;
        }

        private void FillDataItemsToInstallWithDefaults()
        {
            // The defaults file is resolved against the current working directory, not the
            // executable's folder.
            var dataItems = DevicesXmlReader.ReadDataItemsOfConfigXml("." + Path.DirectorySeparatorChar + 
                "ConfigureStatusMonitorServerConfig.xml");
            // The collection is replaced so that only ManuallyAdded rows remain and earlier
            // default and Devices.xml rows are dropped; the defaults are then appended after them,
            // so user rows come first.
            DataItemsToInstall = new ObservableCollection<DataItem>(DataItemsToInstall.Where(i=>i.ManuallyAdded));
            foreach (var dataItem in dataItems)
            {
                DataItemsToInstall.Add(dataItem);
            }
        }

        private void FillApplicationVersion()
        {
            ApplicationVersion = $"v{GetType().Assembly.GetName().Version}";
        }

        private void FillRecentlyUsedMcosmosPaths()
        {
            RecentlyUsedMCOSMOSPaths = new RecentlyUsedMcosmosPathsAccess().GetRecentlyUsedPaths();
        }

        private void LoadConfigurationFromMCOSMOS()
        {
            string machineName;
            string transferPath;
            string manualStatus;
            if (!GeoWinReadWrite.TryReadGeoWin(
                Path.Combine(PathToMCOSMOS, "INI", "Geowin.ini"), 
                out machineName, out transferPath, out manualStatus))
            {
                // Without an ini the displayed existing values are blanked, and the data item list
                // is left as it was.
                IniFileFound = false;
                ExistingMachineName = string.Empty;
                ExistingPathToMtConnect = string.Empty;
                return;
            }
            IniFileFound = true;
            // Defaults are reloaded before any prompt so that install flags from a previously
            // chosen installation do not carry over.
            FillDataItemsToInstallWithDefaults();
            ExistingMachineName = machineName;
            ExistingPathToMtConnect = transferPath;

            if (string.IsNullOrWhiteSpace(machineName) &&
                string.IsNullOrWhiteSpace(transferPath))
            {
                return;
            }
            // Declining keeps the user's own name and path; the existing values stay visible only
            // through the Existing properties.
            if (MessageBox.Show("Already found an existing configuration! Take existing values?", 
                "", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }
            MachineName = machineName;
            PathToMtConnect = transferPath;
            if (string.IsNullOrWhiteSpace(transferPath))
            {
                return;
            }
            var dataItems = DevicesXmlReader.ReadDataItemsOfDevicesXml(Path.Combine(transferPath, "Devices.xml"));
            // Every row is first unticked so that only items already present in the server's
            // Devices.xml end up selected. For example, defaults A, B and C with a Devices.xml
            // holding B and D leave A and C unticked, B ticked, and D appended ticked.
            foreach (var dataItem in DataItemsToInstall)
            {
                dataItem.Install = false;
            }
            foreach (var dataItem in dataItems)
            {
                // Rows are matched by Id only; if several rows share an Id, only the first one is
                // ticked.
                var existingDataItem = DataItemsToInstall.FirstOrDefault(i => i.Id == dataItem.Id);
                if (existingDataItem != null)
                {
                    existingDataItem.Install = true;
                }
                else
                {
                    dataItem.Install = true;
                    DataItemsToInstall.Add(dataItem);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
