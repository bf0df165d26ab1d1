/*
 * Reads the connection of the currently active SQL editor window through the script factory. It
 * turns that connection into an ActiveConnection holding the server, database, credentials and
 * server version. A missing piece along the way, or any exception, yields null, so callers must
 * handle a null result.
 */
namespace Zaltemex.SmarterSql
{
    using System;
    using Microsoft.SqlServer.Management.UI.VSIntegration;
    using Zaltemex.SmarterSql.Utils;
    using Zaltemex.SmarterSql.Objects;

    public class SmarterSqlAddin2008 : SmarterSqlAddin
    {
        public override ActiveConnection GetConnection()
        {
            try
            {
                if (ServiceCache.ScriptFactory != null)
                {
                    Microsoft.SqlServer.Management.UI.VSIntegration.Editors.IScriptFactory factory = ServiceCache.ScriptFactory;

                    // Both the window's connection info and its UIConnectionInfo must exist,
                    // otherwise control falls through to the final null.
                    if (factory.CurrentlyActiveWndConnectionInfo != null && null != factory.CurrentlyActiveWndConnectionInfo.UIConnectionInfo)
                    {
                        Microsoft.SqlServer.Management.UI.VSIntegration.Editors.CurrentlyActiveWndConnectionInfo ci = factory.CurrentlyActiveWndConnectionInfo;
                        Microsoft.SqlServer.Management.Smo.RegSvrEnum.UIConnectionInfo conn = ci.UIConnectionInfo;

                        String _serverName = conn.ServerName;
                        String _databaseName = conn.AdvancedOptions["DATABASE"];
                        // The security flag is true only when AuthenticationType equals 0, yet
                        // user name and password are copied either way.
                        bool _ntSecurity = 0 == conn.AuthenticationType;
                        String _userName = conn.UserName;
                        String _password = conn.Password;

                        Microsoft.SqlServer.Management.Common.ServerVersion version = conn.ServerVersion;

                        // Version parts stay 0 when the connection reports no ServerVersion,
                        // giving 0.0.0.
                        int _major = 0;
                        int _minor = 0;
                        int _build = 0;

                        if (null != version)
                        {
                            _major = version.Major;
                            _minor = version.Minor;
                            _build = version.BuildNumber;
                        }

                        // Without both a server and a database name no ActiveConnection is built.
                        if (_serverName == null || _databaseName == null)
                        {
                            return null;
                        }

                        return new ActiveConnection(_serverName, _databaseName, _ntSecurity, _userName, _password, _major, _minor, _build);
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
