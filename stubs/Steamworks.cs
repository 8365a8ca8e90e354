// Stand-in for Steamworks.NET, Steam's API, which can't run here: only what the plug-in and the host's part call.
// A side's SetConfigValue throws until its Init starts it, as Steamworks does, then keeps the Int32 it is handed.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Steamworks
{
    public enum ESteamNetworkingConfigValue
    {
        k_ESteamNetworkingConfig_SendBufferSize, k_ESteamNetworkingConfig_SendRateMax
    }

    public enum ESteamNetworkingConfigScope { k_ESteamNetworkingConfig_Global }

    public enum ESteamNetworkingConfigDataType { k_ESteamNetworkingConfig_Int32 }

    /// <summary>
    /// The client API, which a player's game starts.
    /// </summary>
    public static class SteamAPI
    {
        public static bool Init()
        {
            return SteamNetworkingUtils.ConfigValues.Start();
        }

        public static void Shutdown()
        {
            SteamNetworkingUtils.ConfigValues.Stop();
        }
    }

    /// <summary>
    /// The game-server API, which a dedicated server starts.
    /// </summary>
    public static class GameServer
    {
        public static bool Init()
        {
            return SteamGameServerNetworkingUtils.ConfigValues.Start();
        }

        public static void Shutdown()
        {
            SteamGameServerNetworkingUtils.ConfigValues.Stop();
        }
    }

    public static class SteamNetworkingUtils
    {
        public static readonly Steamworks.SteamSide ConfigValues = new Steamworks.SteamSide();

        public static bool SetConfigValue(ESteamNetworkingConfigValue eValue, ESteamNetworkingConfigScope eScopeType, IntPtr scopeObj, ESteamNetworkingConfigDataType eDataType, IntPtr pArg)
        {
            return SteamNetworkingUtils.ConfigValues.SetConfigValue(eValue, pArg);
        }
    }

    public static class SteamGameServerNetworkingUtils
    {
        public static readonly Steamworks.SteamSide ConfigValues = new Steamworks.SteamSide();

        public static bool SetConfigValue(ESteamNetworkingConfigValue eValue, ESteamNetworkingConfigScope eScopeType, IntPtr scopeObj, ESteamNetworkingConfigDataType eDataType, IntPtr pArg)
        {
            return SteamGameServerNetworkingUtils.ConfigValues.SetConfigValue(eValue, pArg);
        }
    }

    /// <summary>
    /// One side of Steam: whether it is started, and the config values set on it.
    /// </summary>
    public class SteamSide : Dictionary<ESteamNetworkingConfigValue, int>
    {
        private bool started;

        internal bool Start()
        {
            return this.started = true;
        }

        internal void Stop()
        {
            this.started = false;
            this.Clear();
        }

        internal bool SetConfigValue(ESteamNetworkingConfigValue eValue, IntPtr pArg)
        {
            if (!this.started)
                throw new InvalidOperationException("Steamworks is not initialized.");
            this[eValue] = Marshal.ReadInt32(pArg);
            return true;
        }
    }
}
