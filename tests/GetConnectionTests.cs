// ServiceCache.ScriptFactory is static: the tests must not run side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Zaltemex.SmarterSql.Tests
{
    using Xunit;
    using Zaltemex.SmarterSql.Objects;
    using Zaltemex.SmarterSql.Utils;

    using Microsoft.SqlServer.Management.Common;
    using Microsoft.SqlServer.Management.Smo.RegSvrEnum;
    using Microsoft.SqlServer.Management.UI.VSIntegration;
    using Microsoft.SqlServer.Management.UI.VSIntegration.Editors;

    /// <summary>
    /// Asks each Add-In for the connection of a query window opened in the SSMS stand-in.
    /// </summary>
    public class GetConnectionTests
    {
        /// <summary>
        /// Any text other than "2005" picks the 2008 Add-In, the same choice Program makes.
        /// </summary>
        private static SmarterSqlAddin Addin(string version)
        {
            return "2005" == version ? (SmarterSqlAddin)new SmarterSqlAddin2005() : new SmarterSqlAddin2008();
        }

        /// <summary>
        /// Makes the given connection the one of the host's active query window.
        /// </summary>
        private static void Open(UIConnectionInfo window)
        {
            // Replaces the whole static factory, so each test reads only the window it opened and
            // nothing left over from an earlier test.
            ServiceCache.ScriptFactory = new ScriptFactory { CurrentlyActiveWndConnectionInfo = new CurrentlyActiveWndConnectionInfo(window) };
        }

        /// <summary>
        /// A window connected by SQL login to a server and database with a known version.
        /// </summary>
        private static UIConnectionInfo SqlLoginWindow()
        {
            // Fills every field the Add-Ins return. The tests below each change or remove one
            // field and check the effect.
            UIConnectionInfo window = new UIConnectionInfo();
            window.ServerName = "srv";
            window.AdvancedOptions["DATABASE"] = "Sales";
            // 1 marks a SQL login; the first theory expects IsWindowsLogin to be false for it.
            window.AuthenticationType = 1;
            window.UserName = "sa";
            window.Password = "secret";
            // The first theory expects this version back as major 10, minor 50 and build 1600.
            window.ServerVersion = new ServerVersion(10, 50, 1600);
            return window;
        }

        [Theory]
        [InlineData("2005")]
        [InlineData("2008")]
        public void SqlLoginWindow_GivesItsConnection(string version)
        {
            // Runs once per Add-In, so both must read every field the same way.
            Open(SqlLoginWindow());

            ActiveConnection connection = Addin(version).GetConnection();

            Assert.Equal("srv", connection.ServerName);
            Assert.Equal("Sales", connection.Database);
            Assert.False(connection.IsWindowsLogin);
            Assert.Equal("sa", connection.UserName);
            Assert.Equal("secret", connection.Password);
            Assert.Equal(10, connection.ServerVersionMajor);
            Assert.Equal(50, connection.ServerVersionMinor);
            Assert.Equal(1600, connection.ServerVersionBuildNumber);
        }

        [Theory]
        [InlineData("2005")]
        [InlineData("2008")]
        public void AuthenticationTypeZero_IsWindowsLogin(string version)
        {
            UIConnectionInfo window = SqlLoginWindow();
            // Only the authentication type changes from the SQL login window; 0 must give a
            // Windows login.
            window.AuthenticationType = 0;
            Open(window);

            Assert.True(Addin(version).GetConnection().IsWindowsLogin);
        }

        [Theory]
        [InlineData("2005")]
        [InlineData("2008")]
        public void NoServerVersion_GivesVersionZero(string version)
        {
            UIConnectionInfo window = SqlLoginWindow();
            // A window without a version must still give a connection, with 0 in all three version
            // parts.
            window.ServerVersion = null;
            Open(window);

            ActiveConnection connection = Addin(version).GetConnection();

            Assert.Equal(new[] { 0, 0, 0 }, new[] { connection.ServerVersionMajor, connection.ServerVersionMinor, connection.ServerVersionBuildNumber });
        }

        /// <summary>
        /// Each case breaks one link in the chain from ServiceCache down to the window's server
        /// name or DATABASE option. Every case must give null from both Add-Ins, not a partial
        /// connection or an exception.
        /// </summary>
        [Theory]
        [InlineData("2005", "script factory")]
        [InlineData("2008", "script factory")]
        [InlineData("2005", "active window")]
        [InlineData("2008", "active window")]
        [InlineData("2005", "UIConnectionInfo")]
        [InlineData("2008", "UIConnectionInfo")]
        [InlineData("2005", "server name")]
        [InlineData("2008", "server name")]
        [InlineData("2005", "DATABASE option")]
        [InlineData("2008", "DATABASE option")]
        public void MissingPart_GivesNoConnection(string version, string missing)
        {
            UIConnectionInfo window = SqlLoginWindow();
            if ("server name" == missing) window.ServerName = null;
            if ("DATABASE option" == missing) window.AdvancedOptions.Remove("DATABASE");
            // With "UIConnectionInfo", a window is active but its connection is null.
            Open("UIConnectionInfo" == missing ? null : window);
            // These two assignments overwrite what Open set, so they must come after it. Here the
            // factory remains but has no active window.
            if ("active window" == missing) ServiceCache.ScriptFactory = new ScriptFactory();
            // No factory at all.
            if ("script factory" == missing) ServiceCache.ScriptFactory = null;

            Assert.Null(Addin(version).GetConnection());
        }
    }
}
