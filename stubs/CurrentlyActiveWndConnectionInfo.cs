// Stand-in for SQL Server Management Studio, the host: not SSMS's own code.
namespace Microsoft.SqlServer.Management.UI.VSIntegration.Editors
{
    using Microsoft.SqlServer.Management.Smo.RegSvrEnum;

    /// <summary>
    /// Connection information of the active query window.
    /// </summary>
    public class CurrentlyActiveWndConnectionInfo
    {
        /// <summary>
        /// Keeps the window's connection.
        /// </summary>
        public CurrentlyActiveWndConnectionInfo(UIConnectionInfo uiConnectionInfo)
        {
            UIConnectionInfo = uiConnectionInfo;
        }

        /// <summary>
        /// The window's connection; null when it is not yet known.
        /// </summary>
        public UIConnectionInfo UIConnectionInfo { get; }
    }
}
