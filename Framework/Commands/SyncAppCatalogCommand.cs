namespace Framework.Commands
{
    /// <summary>
    /// Sent by the server when the app catalog changed: the catalog is refreshed as for AppCatalogSummary
    /// </summary>
    public class SyncAppCatalogCommand : AppCatalogSummaryCommand
    {
    }
}
