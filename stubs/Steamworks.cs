// Stand-in for Steamworks.NET, Steam's API, which can't run here: only what the plug-in and the host's part call.
// Each side of Steam (client, game server) is started by its Init; until then its SetConfigValue throws, as Steamworks
// does, and after it keeps the Int32 that it is handed per config value, for the host's part to read back.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Steamworks
{
    public enum ESteamNetworkingConfigValue
    {
        k_ESteamNetworkingConfig_SendBufferSize,
        k_ESteamNetworkingConfig_SendRateMax
    }

    public enum ESteamNetworkingConfigScope
    {
        k_ESteamNetworkingConfig_Global
    }

    public enum ESteamNetworkingConfigDataType
    {
        k_ESteamNetworkingConfig_Int32
    }

    /// <summary>
    /// The client API, which a player's game starts.
    /// </summary>
    public static class SteamAPI
    {
        internal static readonly Steamworks.SteamSide Side = new Steamworks.SteamSide();

        public static bool Init()
        {
            SteamAPI.Side.Started = true;
            return true;
        }

        public static void Shutdown()
        {
            SteamAPI.Side.Stop();
        }
    }

    /// <summary>
    /// The game-server API, which a dedicated server starts.
    /// </summary>
    public static class GameServer
    {
        internal static readonly Steamworks.SteamSide Side = new Steamworks.SteamSide();

        public static bool Init()
        {
            GameServer.Side.Started = true;
            return true;
        }

        public static void Shutdown()
        {
            GameServer.Side.Stop();
        }
    }

    public static class SteamNetworkingUtils
    {
        public static IReadOnlyDictionary<ESteamNetworkingConfigValue, int> ConfigValues => SteamAPI.Side.ConfigValues;

        public static bool SetConfigValue(ESteamNetworkingConfigValue eValue, ESteamNetworkingConfigScope eScopeType, IntPtr scopeObj, ESteamNetworkingConfigDataType eDataType, IntPtr pArg)
        {
            return SteamAPI.Side.SetConfigValue(eValue, pArg);
        }
    }

    public static class SteamGameServerNetworkingUtils
    {
        public static IReadOnlyDictionary<ESteamNetworkingConfigValue, int> ConfigValues => GameServer.Side.ConfigValues;

        public static bool SetConfigValue(ESteamNetworkingConfigValue eValue, ESteamNetworkingConfigScope eScopeType, IntPtr scopeObj, ESteamNetworkingConfigDataType eDataType, IntPtr pArg)
        {
            return GameServer.Side.SetConfigValue(eValue, pArg);
        }
    }

    /// <summary>
    /// One side of Steam: whether it was started, and the config values set on it.
    /// </summary>
    internal class SteamSide
    {
        private readonly Dictionary<ESteamNetworkingConfigValue, int> configValues = new Dictionary<ESteamNetworkingConfigValue, int>();

        public bool Started { get; set; }

        public IReadOnlyDictionary<ESteamNetworkingConfigValue, int> ConfigValues => this.configValues;

        public void Stop()
        {
            this.Started = false;
            this.configValues.Clear();
        }

        public bool SetConfigValue(ESteamNetworkingConfigValue eValue, IntPtr pArg)
        {
            if (!this.Started)
            {
                throw new InvalidOperationException("Steamworks is not initialized.");
            }
            this.configValues[eValue] = Marshal.ReadInt32(pArg);
            return true;
        }
    }
}
