/*
 * Builds MainViewModel the way the application starts it, then checks the default data items and
 * the removal of the selected one. The test touches process-wide state: it may create a registry
 * key under HKLM and it changes the current directory. Both are restored in finally, so other
 * tests are not affected.
 */
using System;
using System.IO;
using System.Linq;
using ConfigureStatusMonitorServer.DataAccess;
using Microsoft.Win32;
using Xunit;

namespace ConfigureStatusMonitorServer.Tests
{
    public class MainViewModelTests
    {
        /// <summary>
        /// Starts as MainWindow does, with or without the registry key that the constructor reads,
        /// and with the shipped defaults in the working directory.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void StartLoadsTheDefaultsAndRemoveDataItemRemovesTheSelectedOne(bool withVendorKey)
        {
            var workingDirectory = Directory.GetCurrentDirectory();
            // Records whether the key existed beforehand, so cleanup deletes only a key that this
            // test created.
            var keyExisted = Registry.LocalMachine.OpenSubKey(ExistingMCOSMOSEnumerator.RegistryPath) != null;
            if (withVendorKey)
            {
                Registry.LocalMachine.CreateSubKey(ExistingMCOSMOSEnumerator.RegistryPath).Dispose();
            }
            // The view model finds its defaults through the working directory, so it is pointed at
            // the test output folder that holds the shipped config.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            try
            {
                var viewModel = new MainViewModel();

                Assert.Empty(viewModel.MCOSMOSInstallations);
                Assert.Equal(new[] { "avail", "execution", "program", "estop", "partcount" },
                    viewModel.DataItemsToInstall.Select(i => i.Id));
                // Selects the second item, execution; after the removal the other four items must
                // stay in their original order.
                viewModel.SelectedDataItem = viewModel.DataItemsToInstall[1];
                viewModel.RemoveDataItem.Execute(null);
                Assert.Equal(new[] { "avail", "program", "estop", "partcount" }, viewModel.DataItemsToInstall.Select(i => i.Id));
            }
            finally
            {
                Directory.SetCurrentDirectory(workingDirectory);
                if (!keyExisted && withVendorKey)
                {
                    Registry.LocalMachine.DeleteSubKeyTree(ExistingMCOSMOSEnumerator.RegistryPath);
                }
            }
        }
    }
}
