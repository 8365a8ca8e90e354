/*
 * Records whether this process is a server or a client when ZNet wakes, and stores the result in
 * VNOState for the Steam socket patch to read.
 */
using HarmonyLib;
using Steamworks;
using ValheimNetworkOptimizer.ValheimClasses;


namespace ValheimNetworkOptimizer.ValheimClasses
{
    class VNOZnet
    {
        [HarmonyPatch(typeof(ZNet), "Awake")]
        internal class RegistrationPatch
        {
            /// <summary>
            /// Harmony injects ZNet's private m_isServer field through the triple-underscore
            /// parameter. While VNOACTIVE is false the role stays unrecorded, so the socket patch
            /// skips.
            /// </summary>
            static void Postfix(ref bool ___m_isServer)
            {
                if (ValheimNetworkOptimizer.ZendeLix.VNOState.VNOACTIVE) { 
                    if (___m_isServer)
                    {
                        VNOLog.LogInfo(" Registering Server With VNO ");
                        ValheimNetworkOptimizer.ZendeLix.VNOState.AmIAServer = true;
                        ValheimNetworkOptimizer.ZendeLix.VNOState.AmIAServerBeenSet = true;
                    }
                    else
                    {
                        VNOLog.LogInfo(" Registering Client with VNO ");
                        ValheimNetworkOptimizer.ZendeLix.VNOState.AmIAServer = false;
                        ValheimNetworkOptimizer.ZendeLix.VNOState.AmIAServerBeenSet = true;
                    }
                }
            }
        }

    }
}
