/*
 * Reads the connection of the SSMS query window that is currently active and turns it into an
 * ActiveConnection. GetConnection walks from the script factory service to the window's UI
 * connection info and copies the server, database, authentication mode, credentials and server
 * version. It returns null when any link in that chain is missing or no server or database is set.
 */
using Microsoft.SqlServer.Management.UI.VSIntegration.Editors;
using Microsoft.SqlServer.Management.UI.VSIntegration;
using Zaltemex.SmarterSql.Utils;
using Zaltemex.SmarterSql.Objects;

namespace Zaltemex.SmarterSql
{
    /// <summary>
    /// This class implements the Add-In interface specific for SQL Server 2008
    /// </summary>
    public class SmarterSqlAddin2008 : SmarterSqlAddin
    {
        /// <summary>
        /// Read the current ActiveConnection from SSMS environment, if any
        /// </summary>
        public override ActiveConnection GetConnection()
        {
            IScriptFactory scriptFact = ServiceCache.ScriptFactory;
            // Each link is checked before it is used, so a missing factory, no active window or a
            // window without connection info yields null instead of an exception.
            if (scriptFact != null && scriptFact.CurrentlyActiveWndConnectionInfo != null && null != scriptFact.CurrentlyActiveWndConnectionInfo.UIConnectionInfo)
            {
                CurrentlyActiveWndConnectionInfo currentlyActiveWndConnectionInfo = scriptFact.CurrentlyActiveWndConnectionInfo;
                Microsoft.SqlServer.Management.Smo.RegSvrEnum.UIConnectionInfo uIConnectionInfo = currentlyActiveWndConnectionInfo.UIConnectionInfo;
                string serverName = uIConnectionInfo.ServerName;
                string database = uIConnectionInfo.AdvancedOptions["DATABASE"];
                // Only an authentication type of zero counts as Windows authentication.
                bool windowsAuthentication = (uIConnectionInfo.AuthenticationType == 0);
                string userName = uIConnectionInfo.UserName;
                string password = uIConnectionInfo.Password;
                Microsoft.SqlServer.Management.Common.ServerVersion serverVersion = uIConnectionInfo.ServerVersion;
                // The version parts stay 0 when the connection carries no server version.
                int majorVersion = 0;
                int minorVersion = 0;
                int buildVersion = 0;
                if (serverVersion != null)
                {
                    majorVersion = serverVersion.Major;
                    minorVersion = serverVersion.Minor;
                    buildVersion = serverVersion.BuildNumber;
                }
                if (serverName == null || database == null)
                {
                    return null;
                }
                return new ActiveConnection(serverName, database, windowsAuthentication, userName, password, majorVersion, minorVersion, buildVersion);
            }
            return null;
        }
    }
}
