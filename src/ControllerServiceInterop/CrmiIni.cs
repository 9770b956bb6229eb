using System;

namespace ControllerServiceInterop
{
    /// <summary>
    /// The controller's home: fciv.exe, the Agent folder, and Data with the settings.
    /// </summary>
    public class CrmiIni
    {
        private readonly string home;

        public CrmiIni(string home)
        {
            this.home = home;
        }

        public string Path()
        {
            return home;
        }

        public string DataDir()
        {
            return System.IO.Path.Combine(home, "Data");
        }
    }

    public static class CrmiIniFactory
    {
        /// <summary>
        /// The home is CONTROLLER_HOME when it is set, else the program's own folder.
        /// </summary>
        public static CrmiIni Create()
        {
            return new CrmiIni(Environment.GetEnvironmentVariable("CONTROLLER_HOME") ?? AppDomain.CurrentDomain.BaseDirectory);
        }
    }

    /// <summary>
    /// The product's branding; the controller keeps the default one.
    /// </summary>
    public class Branding
    {
    }
}
