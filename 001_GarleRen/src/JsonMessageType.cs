/*
 * Message kinds for JSON exchanges; the implicit values run from SaveTheseAssets = 0 to Unknown =
 * 10.
 */
namespace GarleRen
{
    public enum JsonMessageType
    {
        SaveTheseAssets,
        FinishedCommit,
        ResolveAssetDependencies,
        SendMeAssets,
        SendMeCookedAssets,
        SendMeUpToDateAssets,
        SendMeUpToDateCookedAssets,
        FinishedProcess,
        CloseConnection,
        GetServerStatus,
        Unknown
    }
}
