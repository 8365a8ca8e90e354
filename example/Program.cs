/*
 * Runs the host's part for the side named on the command line and prints what each Steam side
 * holds afterwards. It starts the matching Steam API, loads the plug-in through its private Awake,
 * sets ZNet.HostsWorld before ZNet.Awake reads it, then builds a ZSteamSocket, whose constructor
 * calls RegisterGlobalCallbacks.
 */
using System;
using System.Reflection;
using Steamworks;

namespace ValheimNetworkOptimizer.Example
{
    /// <summary>
    /// Does the host's part for one side, then prints the config values that Steam holds.
    /// </summary>
    internal class Program
    {
        private static int Main(string[] args)
        {
            // Exactly one argument, and only these three words; anything else exits with 2.
            if (args.Length != 1 || (args[0] != "dedicated" && args[0] != "host" && args[0] != "client"))
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- dedicated|host|client");
                return 2;
            }
            // Host and client both start the client API, so "host" prints its values there.
            if (args[0] == "dedicated")
                GameServer.Init();
            else
                SteamAPI.Init();
            typeof(OptimizeNetwork).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new OptimizeNetwork(), null);
            ZNet.HostsWorld = args[0] != "client";
            typeof(ZNet).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new ZNet(), null);
            new ZSteamSocket();
            // A side that was never started stays empty, since its SetConfigValue throws.
            Program.PrintConfigValues("game-server API", SteamGameServerNetworkingUtils.ConfigValues);
            Program.PrintConfigValues("client API", SteamNetworkingUtils.ConfigValues);
            return 0;
        }

        private static void PrintConfigValues(string api, SteamSide configValues)
        {
            foreach (var configValue in configValues)
                Console.WriteLine(api + ": " + configValue.Key + " = " + configValue.Value);
        }
    }
}
