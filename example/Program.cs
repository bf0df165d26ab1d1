/*
 * Plays the host's part from the command line: up to six arguments become a query window's
 * connection, which is published through the static ServiceCache.ScriptFactory before the Add-In
 * chosen by the first argument is asked for the active connection. The fields it returns are then
 * printed. An empty or missing argument leaves the matching window property unset.
 */
namespace Zaltemex.SmarterSql.Example
{
    using System;
    using Zaltemex.SmarterSql.Objects;
    using Zaltemex.SmarterSql.Utils;

    using Microsoft.SqlServer.Management.Common;
    using Microsoft.SqlServer.Management.Smo.RegSvrEnum;
    using Microsoft.SqlServer.Management.UI.VSIntegration;
    using Microsoft.SqlServer.Management.UI.VSIntegration.Editors;

    /// <summary>
    /// Does SSMS's part: opens a query window and asks an Add-In for its connection.
    /// Arguments: 2005 or 2008, then server, database, user name, password and server version
    /// (major.minor.build); any of the last five may be left off or given as "".
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string[] value = new string[6];
            // Copies at most six arguments: extra ones are dropped and missing ones stay null. For
            // example, three arguments fill value[0..2] and leave value[3..5] null.
            Array.Copy(args, value, Math.Min(args.Length, value.Length));
            for (int i = 0; i < value.Length; i++)
            {
                // Makes "" mean the same as an argument that was left off.
                value[i] = string.IsNullOrEmpty(value[i]) ? null : value[i];
            }

            UIConnectionInfo window = new UIConnectionInfo();
            // SQL login (1) only when a user name is given; otherwise 0, which the tests expect to
            // be read as a Windows login.
            window.AuthenticationType = null == value[3] ? 0 : 1;
            if (null != value[1]) window.ServerName = value[1];
            if (null != value[2]) window.AdvancedOptions["DATABASE"] = value[2];
            if (null != value[3]) window.UserName = value[3];
            if (null != value[4]) window.Password = value[4];
            if (null != value[5])
            {
                // Throws on text that is not a version. "10.50.1600" gives 10, 50 and 1600, while
                // "10.50" gives a Build of -1, which is passed on as it is.
                Version version = Version.Parse(value[5]);
                window.ServerVersion = new ServerVersion(version.Major, version.Minor, version.Build);
            }
            ServiceCache.ScriptFactory = new ScriptFactory { CurrentlyActiveWndConnectionInfo = new CurrentlyActiveWndConnectionInfo(window) };

            // Any first argument other than "2005", including none, picks the 2008 Add-In.
            SmarterSqlAddin addin = "2005" == value[0] ? (SmarterSqlAddin)new SmarterSqlAddin2005() : new SmarterSqlAddin2008();
            ActiveConnection connection = addin.GetConnection();
            // Null means the Add-In found no usable connection in the active window.
            if (null == connection)
            {
                Console.WriteLine("No connection in the active query window.");
                return;
            }
            Console.WriteLine("Server:         " + connection.ServerName);
            Console.WriteLine("Database:       " + connection.Database);
            Console.WriteLine("Windows login:  " + connection.IsWindowsLogin);
            Console.WriteLine("User name:      " + connection.UserName);
            Console.WriteLine("Password:       " + connection.Password);
            // Printed as major.minor.build, so an unknown version shows as 0.0.0.
            Console.WriteLine("Server version: " + connection.ServerVersionMajor + "." + connection.ServerVersionMinor + "." + connection.ServerVersionBuildNumber);
        }
    }
}
