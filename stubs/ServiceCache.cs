// Stand-in for SQL Server Management Studio, the host: not SSMS's own code.
namespace Microsoft.SqlServer.Management.UI.VSIntegration
{
    using Microsoft.SqlServer.Management.UI.VSIntegration.Editors;

    /// <summary>
    /// The host's services, as the add-ins reach them.
    /// </summary>
    public static class ServiceCache
    {
        /// <summary>
        /// The host's script factory, set by the host; null when there is none.
        /// </summary>
        public static IScriptFactory ScriptFactory { get; set; }
    }
}
