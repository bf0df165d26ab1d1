/*
 * Describes the SQL Server connection behind the active query window of the SQL Server 2005
 * management tools as an ActiveConnection. It reads the script factory from ServiceCache, takes
 * the current window's connection info and copies its server, database, authentication,
 * credentials and version into the result.
 */
namespace Zaltemex.SmarterSql
{
    using Zaltemex.SmarterSql.Objects;
    using Zaltemex.SmarterSql.Utils;

    using Microsoft.SqlServer.Management.Common;
    using Microsoft.SqlServer.Management.Smo.RegSvrEnum;
    using Microsoft.SqlServer.Management.UI.VSIntegration;
    using Microsoft.SqlServer.Management.UI.VSIntegration.Editors;

    /// <summary>
    /// Implementation of the Add-In to SQL Server 2005.
    /// </summary>
    public class SmarterSqlAddin2005 : SmarterSqlAddin
    {
        #region Methods

        /// <summary>
        /// Queries the active window afresh on each call and returns null, not an exception, when
        /// any required piece is absent.
        /// </summary>
        public override ActiveConnection GetConnection()
        {
            IScriptFactory scriptFactory = ServiceCache.ScriptFactory;

            // Each link in the chain is checked before it is dereferenced, since any of them can
            // be null.
            if ((null == scriptFactory) || 
                (null == scriptFactory.CurrentlyActiveWndConnectionInfo) ||
                (null == scriptFactory.CurrentlyActiveWndConnectionInfo.UIConnectionInfo))
            {
                return null;
            }
            
            CurrentlyActiveWndConnectionInfo connectionInfo = scriptFactory.CurrentlyActiveWndConnectionInfo;
            UIConnectionInfo uciInfo = connectionInfo.UIConnectionInfo;
        
            string serverName = uciInfo.ServerName;
            string database = uciInfo.AdvancedOptions["DATABASE"];
            // An authentication type of zero sets the sspi flag passed to ActiveConnection; any
            // other value clears it.
            bool sspi = 0 == uciInfo.AuthenticationType;
            string userName = uciInfo.UserName;
            string password = uciInfo.Password;
            
            ServerVersion version = uciInfo.ServerVersion;
            // Missing version info leaves all three parts at zero, so the result reports version
            // 0.0.0.
            int versionMajor = 0;
            int versionMinor = 0;
            int versionBuild = 0;

            if (version != null)
            {
                versionMajor = version.Major;
                versionMinor = version.Minor;
                versionBuild = version.BuildNumber;
            }
            
            // Unlike the version, server name and the DATABASE option are required, and either
            // being null yields null.
            if ((null == serverName) ||
                (null == database))
            {
                return null;
            }

            return new ActiveConnection
                           (
                               serverName,
                               database,
                               sspi,
                               userName,
                               password,
                               versionMajor,
                               versionMinor,
                               versionBuild
                           );
        }

        #endregion
    }
}
