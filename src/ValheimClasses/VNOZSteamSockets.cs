/*
 * Tunes Steam networking send settings after Valheim's Steam socket layer registers its global
 * callbacks. A Harmony postfix reads the VNOState flags set by the ZNet registration patch and
 * calls the server or client routine, each of which writes one integer to both global send
 * settings. If the server routine fails it falls back to the client routine, and if the client
 * routine fails the mod turns itself off.
 */
using System;
using System.Runtime.InteropServices;
using Steamworks;
using HarmonyLib;


namespace ValheimNetworkOptimizer.ValheimClasses
{
    class VNOZSteamSockets
    {
		[HarmonyPatch(typeof(ZSteamSocket), "RegisterGlobalCallbacks")]
		internal class GlobalCallbackFix
		{
			static void Postfix() {
				// Does nothing once VNOACTIVE is false, so after a failed client patch later
				// callback registrations are ignored.
				if (ValheimNetworkOptimizer.ZendeLix.VNOState.VNOACTIVE)
                {
					// If ZNet.Awake has not recorded the role yet, the patch is skipped and logged
					// rather than relying on AmIAServer's default of true.
					if (ValheimNetworkOptimizer.ZendeLix.VNOState.AmIAServerBeenSet) { 
                    if (ValheimNetworkOptimizer.ZendeLix.VNOState.AmIAServer)
                    {
						VNOLog.LogInfo(" Server Registered : Now Patching Network...");
                        ValheimNetworkOptimizer.ValheimClasses.VNOZSteamSockets.ServerNetworkBufferFix(614400);
                    }
                    else 
					{
						VNOLog.LogInfo(" Client Registered : Now Patching Network...");
                        ValheimNetworkOptimizer.ValheimClasses.VNOZSteamSockets.ClientNetworkBufferFix(614400);
                    }
                    }
                    else
                        VNOLog.LogInfo(" RGC Called : State Unregistered : Skipping Patch ");
                }
			}
		}

		
        /// <summary>
        /// Writes at global scope, so IntPtr.Zero targets no particular connection.
        /// </summary>
        internal static void ClientNetworkBufferFix(int vnoclntbffr)
        {
            // The int is boxed and pinned so the address handed to native code stays fixed while
            // SetConfigValue reads it as an Int32.
            GCHandle gchvno = GCHandle.Alloc(vnoclntbffr, GCHandleType.Pinned);
            try
            {
                SteamNetworkingUtils.SetConfigValue(ESteamNetworkingConfigValue.k_ESteamNetworkingConfig_SendBufferSize, ESteamNetworkingConfigScope.k_ESteamNetworkingConfig_Global, IntPtr.Zero, ESteamNetworkingConfigDataType.k_ESteamNetworkingConfig_Int32, gchvno.AddrOfPinnedObject());
                SteamNetworkingUtils.SetConfigValue(ESteamNetworkingConfigValue.k_ESteamNetworkingConfig_SendRateMax, ESteamNetworkingConfigScope.k_ESteamNetworkingConfig_Global, IntPtr.Zero, ESteamNetworkingConfigDataType.k_ESteamNetworkingConfig_Int32, gchvno.AddrOfPinnedObject());
                VNOLog.LogInfo(" ... Client Network Patch Complete");
            }
            catch
            {
                VNOLog.LogInfo(" ... Client Network Patch Failed");
                VNOLog.LogInfo(" CRITICAL ERROR : VNO is now shutting down to prevent potential dysyncronization ");
                // An exception from either call turns the mod off, and both patches check
                // VNOACTIVE first.
                ValheimNetworkOptimizer.ZendeLix.VNOState.VNOACTIVE = false;
                VNOLog.LogInfo(" VNO Deactivated ");
            }
            finally
            {
                // The finally block frees the pinned handle whether or not the calls threw.
                gchvno.Free();
            }
        }
        /// <summary>
        /// Same steps as the client routine, but through SteamGameServerNetworkingUtils.
        /// </summary>
        internal static void ServerNetworkBufferFix(int vnosrvrbffr)
        {
            GCHandle gchvno = GCHandle.Alloc(vnosrvrbffr, GCHandleType.Pinned);
            try
            {
                SteamGameServerNetworkingUtils.SetConfigValue(ESteamNetworkingConfigValue.k_ESteamNetworkingConfig_SendBufferSize, ESteamNetworkingConfigScope.k_ESteamNetworkingConfig_Global, IntPtr.Zero, ESteamNetworkingConfigDataType.k_ESteamNetworkingConfig_Int32, gchvno.AddrOfPinnedObject());
                SteamGameServerNetworkingUtils.SetConfigValue(ESteamNetworkingConfigValue.k_ESteamNetworkingConfig_SendRateMax, ESteamNetworkingConfigScope.k_ESteamNetworkingConfig_Global, IntPtr.Zero, ESteamNetworkingConfigDataType.k_ESteamNetworkingConfig_Int32, gchvno.AddrOfPinnedObject());
                VNOLog.LogInfo(" ... Server Network Patch Complete");
            }
            catch
            {
                VNOLog.LogInfo(" ... Server Network Patch Failed");
				VNOLog.LogInfo(" Registration Error : Attempting Registration Re-allocation...");
                // After a failure the role is switched to client and the client routine runs with
                // the same value, so a failure there also turns the mod off.
                ValheimNetworkOptimizer.ZendeLix.VNOState.AmIAServer = false;
				VNOLog.LogInfo(" ... Success.");
                VNOLog.LogInfo(" Client Registered : Now Patching Network...");
                ValheimNetworkOptimizer.ValheimClasses.VNOZSteamSockets.ClientNetworkBufferFix(614400);

			}
            finally
            {
                gchvno.Free();
            }
        }
    }
}
