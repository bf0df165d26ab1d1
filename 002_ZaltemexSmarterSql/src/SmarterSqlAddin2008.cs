/*
 * Reads the active query window's connection from the Management Studio script factory and turns
 * it into an ActiveConnection, or null when no window, connection, server or database is
 * available.
 */
using Zaltemex.SmarterSql.Utils;
using Microsoft.SqlServer.Management.UI.VSIntegration;
using Microsoft.SqlServer.Management.UI.VSIntegration.Editors;
using Microsoft.SqlServer.Management.Smo.RegSvrEnum;
using Zaltemex.SmarterSql.Objects;
using Microsoft.SqlServer.Management.Common;

namespace Zaltemex.SmarterSql
{
    public class SmarterSqlAddin2008 : SmarterSqlAddin
    {
        public override ActiveConnection GetConnection()
        {
            IScriptFactory scriptFactory = ServiceCache.ScriptFactory;
            // Checking each link in order makes a missing window or connection return null instead
            // of throwing.
            if (null == scriptFactory || null == scriptFactory.CurrentlyActiveWndConnectionInfo ||
                null == scriptFactory.CurrentlyActiveWndConnectionInfo.UIConnectionInfo)
                return null;

            CurrentlyActiveWndConnectionInfo info = scriptFactory.CurrentlyActiveWndConnectionInfo;
            UIConnectionInfo connectionInfo = info.UIConnectionInfo;
            string server = connectionInfo.ServerName;
            string db = connectionInfo.AdvancedOptions["DATABASE"];
            // Authentication type 0 means integrated; any other value relies on the login and
            // password.
            bool integrated = 0 == connectionInfo.AuthenticationType;
            string login = connectionInfo.UserName;
            string passwd = connectionInfo.Password;
            ServerVersion version = connectionInfo.ServerVersion;
            // Without a reported server version, the version stays 0.0.0.
            int major = 0;
            int minor = 0;
            int revision = 0;

            if (null != version)
            {
                major = version.Major;
                minor = version.Minor;
                revision = version.BuildNumber;
            }

            // A missing DATABASE advanced option also yields null.
            if (null == server || null == db)
                return null;

            return new ActiveConnection(server, db, integrated, login, passwd, major, minor, revision);
        }
    }
}
