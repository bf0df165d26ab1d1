// Stand-in for SQL Server Management Studio, the host: not SSMS's own code.
namespace Microsoft.SqlServer.Management.UI.VSIntegration.Editors
{
    /// <summary>
    /// The host's script factory, which the host's part fills with the active query window.
    /// </summary>
    public class ScriptFactory : IScriptFactory
    {
        /// <summary>
        /// Connection of the active query window; null when no window is active.
        /// </summary>
        public CurrentlyActiveWndConnectionInfo CurrentlyActiveWndConnectionInfo { get; set; }
    }
}
