using System;
using System.IO;
using System.Reflection;

namespace SolteVex.Tests.MessageClient
{
    /// <summary>
    /// The client joins file names straight onto AppDomain.BaseDirectory, which ends with a path
    /// separator in a started program; the test runner's domain gives it without one, so the
    /// tests restore the separator before they touch the client's files.
    /// </summary>
    internal static class AppFolder
    {
        public static string Prepare()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (!dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // Mono keeps the domain's live setup behind this property.
                PropertyInfo p = typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance);
                if (p != null)
                {
                    ((AppDomainSetup)p.GetValue(AppDomain.CurrentDomain, null)).ApplicationBase = dir + Path.DirectorySeparatorChar;
                }
            }
            return AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
