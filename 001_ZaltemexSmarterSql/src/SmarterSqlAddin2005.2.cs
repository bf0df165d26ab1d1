/*
 * Collects the server, database, login and server version of the active query window's connection
 * from the SQL Server management script factory and wraps them in an ActiveConnection. When no
 * usable connection is found, it returns null instead.
 */
using Zaltemex.SmarterSql.Utils;
using Zaltemex.SmarterSql.Objects;
using Microsoft.SqlServer.Management.UI.VSIntegration.Editors;
using Microsoft.SqlServer.Management.UI.VSIntegration;

namespace Zaltemex.SmarterSql
{
    public class SmarterSqlAddin2005 : SmarterSqlAddin
    {
        public override ActiveConnection GetConnection()
        {
            IScriptFactory scriptFactory = ServiceCache.ScriptFactory;
            // Every link in the chain is null-checked before anything is read from the connection
            // info.
            if (scriptFactory != null && scriptFactory.CurrentlyActiveWndConnectionInfo != null && scriptFactory.CurrentlyActiveWndConnectionInfo.UIConnectionInfo != null)
            {
                CurrentlyActiveWndConnectionInfo connectionInfo = scriptFactory.CurrentlyActiveWndConnectionInfo;
                Microsoft.SqlServer.Management.Smo.RegSvrEnum.UIConnectionInfo uiConnectionInfo = connectionInfo.UIConnectionInfo;
                string serverName = uiConnectionInfo.ServerName;
                string database = uiConnectionInfo.AdvancedOptions["DATABASE"];
                // Authentication type 0 counts as Windows login; any other value counts as a login
                // with the user name and password.
                bool isWindowsLogin = 0 == uiConnectionInfo.AuthenticationType;
                string userName = uiConnectionInfo.UserName;
                string password = uiConnectionInfo.Password;
                Microsoft.SqlServer.Management.Common.ServerVersion serverVersion = uiConnectionInfo.ServerVersion;
                // The version parts stay 0 when the server version is null, giving 0.0.0 rather
                // than failing.
                int serverVersionMajor = 0;
                int serverVersionMinor = 0;
                int serverVersionBuildNumber = 0;
                if (serverVersion != null)
                {
                    serverVersionMajor = serverVersion.Major;
                    serverVersionMinor = serverVersion.Minor;
                    serverVersionBuildNumber = serverVersion.BuildNumber;
                }
                // Without a server name or DATABASE option, the connection is unusable, so null is
                // returned.
                if (serverName == null || database == null)
                {
                    return null;
                }
                return new ActiveConnection(serverName, database, isWindowsLogin, userName, password, serverVersionMajor, serverVersionMinor, serverVersionBuildNumber);

            }
            else
            {
                return null;
            }

        }
    }
}
