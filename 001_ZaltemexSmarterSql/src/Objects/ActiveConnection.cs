namespace Zaltemex.SmarterSql.Objects
{
    /// <summary>
    /// The connection of the active query window, as read by an Add-In.
    /// </summary>
    public class ActiveConnection
    {
        #region Constructors

        /// <summary>
        /// Keeps the values read from the query window's connection.
        /// </summary>
        public ActiveConnection(string serverName, string database, bool isWindowsLogin, string userName, string password, int serverVersionMajor, int serverVersionMinor, int serverVersionBuildNumber)
        {
            ServerName = serverName;
            Database = database;
            IsWindowsLogin = isWindowsLogin;
            UserName = userName;
            Password = password;
            ServerVersionMajor = serverVersionMajor;
            ServerVersionMinor = serverVersionMinor;
            ServerVersionBuildNumber = serverVersionBuildNumber;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Name of the server the window is connected to.
        /// </summary>
        public string ServerName { get; }

        /// <summary>
        /// Database of the window.
        /// </summary>
        public string Database { get; }

        /// <summary>
        /// True for Windows login, false for SQL login with user name and password.
        /// </summary>
        public bool IsWindowsLogin { get; }

        /// <summary>
        /// User name of the login.
        /// </summary>
        public string UserName { get; }

        /// <summary>
        /// Password of the login.
        /// </summary>
        public string Password { get; }

        /// <summary>
        /// Major part of the server version, 0 when unknown.
        /// </summary>
        public int ServerVersionMajor { get; }

        /// <summary>
        /// Minor part of the server version, 0 when unknown.
        /// </summary>
        public int ServerVersionMinor { get; }

        /// <summary>
        /// Build number of the server version, 0 when unknown.
        /// </summary>
        public int ServerVersionBuildNumber { get; }

        #endregion
    }
}
