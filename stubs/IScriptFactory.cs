// Stand-in for SQL Server Management Studio, the host: not SSMS's own code.
namespace Microsoft.SqlServer.Management.UI.VSIntegration.Editors
{
    /// <summary>
    /// The host's query windows, as the add-ins read them.
    /// </summary>
    public interface IScriptFactory
    {
        /// <summary>
        /// Connection of the active query window; null when no window is active.
        /// </summary>
        CurrentlyActiveWndConnectionInfo CurrentlyActiveWndConnectionInfo { get; }
    }
}
