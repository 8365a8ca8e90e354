using BepInEx;
using Steamworks;
using HarmonyLib;
using ValheimNetworkOptimizer;
using ValheimNetworkOptimizer.ValheimClasses;

namespace ValheimNetworkOptimizer
{
    /// <summary>
    /// Harmony scans this assembly for patch classes when Awake runs, so the ZNet and ZSteamSocket
    /// patches only take effect after PatchAll.
    /// </summary>
    [BepInPlugin("Ironvale.ValheimMod", "Valheim Network Optimizer", "1.1.5")]
    public class OptimizeNetwork : BaseUnityPlugin
    {
        /// <summary>
        /// Not read by the patches; the shared state lives in VNOState.
        /// </summary>
        public static bool amiaserver = true;
        internal void Awake()
        {
            VNOLog.Init(this.Logger);
            VNOLog.LogInfo(" VNO Initialized Properly ");
            Harmony vno = new Harmony("IronvaleVNO.ValheimMod");
			vno.PatchAll();
        }
    }


}
