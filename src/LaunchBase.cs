using System;
using System.Security.Principal;
using Microsoft.Win32;

namespace PelroDor
{
    /// <summary>
    /// Base of the console and window launchers.
    /// </summary>
    abstract class LaunchBase
    {
        public abstract void Launch(string filename);

        public bool IsUserAdministrator()
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// A product counts as installed when it has its key among the installed programs.
        /// </summary>
        public bool isInstalled(string product)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + product))
            {
                return key != null;
            }
        }
    }
}
