namespace Zaltemex.SmarterSql.Utils
{
    using Zaltemex.SmarterSql.Objects;

    /// <summary>
    /// Base of the Add-In for each SQL Server Management Studio version.
    /// </summary>
    public abstract class SmarterSqlAddin
    {
        #region Methods

        /// <summary>
        /// Returns the connection of the active query window, or null when there is none.
        /// </summary>
        public abstract ActiveConnection GetConnection();

        #endregion
    }
}
