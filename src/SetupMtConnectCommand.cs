/*
 * Runs the setup for a MainViewModel passed as the command parameter. The command can execute only
 * when the machine name, the MCOSMOS path and the transfer path are all non-blank, and
 * MainViewModel re-queries this on every property change. Execute walks the prerequisite results
 * in a fixed order and asks the user about each problem. A confirmed fix re-enters Install with
 * fresh prerequisites and the matching overwrite flags, and the outer call then stops. Only the
 * call that passes every check installs, shows the success message and raises InstalledSuccessful.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ConfigureStatusMonitorServer.DataAccess;

namespace ConfigureStatusMonitorServer
{
    internal class SetupMtConnectCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;
        public event EventHandler InstalledSuccessful;

        public bool CanExecute(object parameter)
        {
            var viewModel = parameter as MainViewModel;
            if (viewModel == null) return false;
            return 
                !string.IsNullOrWhiteSpace(viewModel.MachineName) && 
                !string.IsNullOrWhiteSpace(viewModel.PathToMCOSMOS) &&
                !string.IsNullOrWhiteSpace(viewModel.PathToMtConnect);
        }

        public void Execute(object parameter)
        {
            var viewModel = parameter as MainViewModel;
            if (viewModel == null) return;
            // The first attempt never assumes permission to overwrite an existing name or path.
            Install(viewModel, false, false);
        }

        private void Install(
            MainViewModel viewModel,
            bool overwriteName, 
            bool overwriteTargetPath)
        {
            var iniFile = Path.Combine(viewModel.PathToMCOSMOS, "INI", "Geowin.ini");
            // Recomputed on every entry, so a folder created or a Devices.xml deleted by an
            // earlier prompt no longer counts as a problem.
            var prerequisites = MtConnectInstaller.CheckPrerequisites(iniFile, viewModel.PathToMtConnect, viewModel.MachineName);
            if (!CheckIniFound(prerequisites))
            {
                return;
            }
            if (!CheckTransferPathFound(viewModel, overwriteName, overwriteTargetPath, prerequisites))
            {
                return;
            }
            // Once the user has agreed to overwrite the name, the nested call passes true and this
            // question is skipped. For example, if the name differs and Devices.xml exists, the
            // first call asks about the name, and Yes re-enters with overwriteName true. The
            // Devices.xml prompt then deletes the file and re-enters again, and that third call
            // installs.
            if (!overwriteName && CheckMachineNameAlreadySetDifferent(viewModel, overwriteTargetPath, prerequisites))
            {
                return;
            }
            if (!overwriteTargetPath && CheckTransferPathAlreadySetDifferent(viewModel, overwriteName, prerequisites))
            {
                return;
            }
            // Asked last, since confirming deletes the old Devices.xml: every other answer is in
            // by then.
            if (!CheckDevicesDoesNotExist(viewModel, overwriteName, overwriteTargetPath, prerequisites))
            {
                return;
            }
            // Every row is passed, whatever its Install flag.
            MtConnectInstaller.Install(
                iniFile, 
                viewModel.PathToMtConnect, 
                viewModel.MachineName, 
                viewModel.DataItemsToInstall.ToList());

            MessageBox.Show("Successfully configured the StatusMonitor server!");
            InstalledSuccessful?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A true result means the caller must stop, either because the user declined or because
        /// the nested call has already done the work; false means there is no conflict.
        /// </summary>
        private bool CheckTransferPathAlreadySetDifferent(
            MainViewModel viewModel, 
            bool overwriteName, 
            MtConnectInstaller.PrerequisitesErrors prerequisites)
        {
            if (!prerequisites.HasFlag(MtConnectInstaller.PrerequisitesErrors.DifferentTransferPathConfigured))
            {
                return false;
            }
            if (MessageBox.Show(
                    "The path to the server is already set to a different value! Overwrite it?",
                    "",
                    MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return true;
            }
            Install(viewModel, overwriteName, overwriteTargetPath: true);
            return true;
        }

        private bool CheckMachineNameAlreadySetDifferent(
            MainViewModel viewModel,
            bool overwriteTargetPath, 
            MtConnectInstaller.PrerequisitesErrors prerequisites)
        {
            if (!prerequisites.HasFlag(MtConnectInstaller.PrerequisitesErrors.DifferentNameConfigured))
            {
                return false;
            }
            if (MessageBox.Show(
                    "The machine name is already set to a different value! Overwrite it?",
                    "",
                    MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return true;
            }
            Install(viewModel, overwriteName: true, overwriteTargetPath: overwriteTargetPath);
            return true;
        }

        /// <summary>
        /// Unlike the two conflict checks, true here means continue. A Yes deletes the old file and
        /// re-runs Install, and false tells the caller to stop.
        /// </summary>
        private bool CheckDevicesDoesNotExist(
            MainViewModel viewModel, 
            bool overwriteName, 
            bool overwriteTargetPath,
            MtConnectInstaller.PrerequisitesErrors prerequisites)
        {
            if (!prerequisites.HasFlag(MtConnectInstaller.PrerequisitesErrors.DevicesXmlAlreadyInstalled))
            {
                return true;
            }
            var result = MessageBox.Show(
                "The Devices.xml file already exists. Overwrite it?", 
                "", 
                MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                File.Delete(Path.Combine(viewModel.PathToMtConnect, "Devices.xml"));
            }
            if (result == MessageBoxResult.No)
            {
                return false;
            }
            Install(viewModel, overwriteName, overwriteTargetPath);
            return false;
        }

        /// <summary>
        /// Yes creates the folder and retries through Install, and No stops. In both cases the
        /// caller gets false when the folder was missing, since any install has already happened in
        /// the nested call.
        /// </summary>
        private bool CheckTransferPathFound(
            MainViewModel viewModel, 
            bool overwriteName, 
            bool overwriteTargetPath,
            MtConnectInstaller.PrerequisitesErrors prerequisites)
        {
            if (!prerequisites.HasFlag(MtConnectInstaller.PrerequisitesErrors.TransferPathNotFound))
            {
                return true;
            }
            var result = MessageBox.Show(
                "The path to the server does not exist! Create?", 
                "", 
                MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                Directory.CreateDirectory(viewModel.PathToMtConnect);
            }
            else if (result == MessageBoxResult.No)
            {
                return false;
            }
            Install(viewModel, overwriteName, overwriteTargetPath);
            return false;
        }

        private bool CheckIniFound(MtConnectInstaller.PrerequisitesErrors prerequisites)
        {
            if (!prerequisites.HasFlag(MtConnectInstaller.PrerequisitesErrors.IniNotFound))
            {
                return true;
            }
            // No retry is offered; the ini must exist under INI in the MCOSMOS path before setup
            // can go on.
            MessageBox.Show("The GeoWin.ini file was not found!");
            return false;
        }

        /// <summary>
        /// Raises CanExecuteChanged so that bound controls call CanExecute again with the current
        /// view model.
        /// </summary>
        public void UpdateCanExecute()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
