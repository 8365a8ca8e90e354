using BepInEx.Logging;


namespace ValheimNetworkOptimizer.ValheimClasses
{
    /// <summary>
    /// The plug-in's log: OptimizeNetwork.Awake hands it the plug-in's Logger, and every line goes there.
    /// </summary>
    internal static class VNOLog
    {
        private static ManualLogSource vnologsource;

        internal static void Init(ManualLogSource logsource)
        {
            VNOLog.vnologsource = logsource;
        }

        internal static void LogInfo(string message)
        {
            VNOLog.vnologsource.LogInfo(message);
        }
    }
}
