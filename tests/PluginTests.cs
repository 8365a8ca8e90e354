/*
 * Tests the plug-in through the calls the game makes, with one load shared by every test. The
 * constructor resets the plug-in's state, stops both Steam sides and captures the console. Each
 * test then starts a side, runs ZNet.Awake and builds a ZSteamSocket, and checks the side's config
 * values and the log.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using HarmonyLib;
using Steamworks;
using ValheimNetworkOptimizer.ZendeLix;
using Xunit;

// The plug-in's state and the stand-ins' are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValheimNetworkOptimizer.Tests
{
    /// <summary>
    /// The host's part: the plug-in is loaded once per run (a second PatchAll would patch twice).
    /// </summary>
    public class PluginTests
    {
        /// <summary>
        /// Reading this in the constructor makes sure Load has run before any test.
        /// </summary>
        private static readonly string LoadLog = PluginTests.Load();

        /// <summary>
        /// Each test gets its own writer, so log assertions see only that test's lines.
        /// </summary>
        private readonly StringWriter log = new StringWriter();

        public PluginTests()
        {
            Assert.NotNull(PluginTests.LoadLog);
            // Back to the defaults: no side recorded, server assumed, plug-in on.
            VNOState.AmIAServerBeenSet = false;
            VNOState.AmIAServer = true;
            VNOState.VNOACTIVE = true;
            // Stop clears each side and marks it unstarted, so no values carry over and
            // SetConfigValue throws until a test calls Init.
            SteamAPI.Shutdown();
            GameServer.Shutdown();
            Console.SetOut(this.log);
        }

        private static string Load()
        {
            StringWriter loadLog = new StringWriter();
            // Captured apart from any test's writer, for Load_LogsAndPatchesBothMethods.
            Console.SetOut(loadLog);
            typeof(OptimizeNetwork).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new OptimizeNetwork(), null);
            return loadLog.ToString();
        }

        private static void RunZNetAwake(bool hostsWorld)
        {
            ZNet.HostsWorld = hostsWorld;
            // HostsWorld is set first because Awake copies it.
            typeof(ZNet).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new ZNet(), null);
        }

        private static void AssertRaised(SteamSide configValues)
        {
            // A count of 2 means only these two keys were set, each to 614400.
            Assert.Equal(2, configValues.Count);
            Assert.Equal(614400, configValues[ESteamNetworkingConfigValue.k_ESteamNetworkingConfig_SendBufferSize]);
            Assert.Equal(614400, configValues[ESteamNetworkingConfigValue.k_ESteamNetworkingConfig_SendRateMax]);
        }

        [Fact]
        public void Load_LogsAndPatchesBothMethods()
        {
            Assert.Contains(" VNO Initialized Properly ", PluginTests.LoadLog);
            // Expects exactly two methods patched under this Harmony ID.
            Assert.Equal(2, new Harmony("IronvaleVNO.ValheimMod").GetPatchedMethods().Count());
        }

        [Theory]
        [InlineData(true, " Registering Server With VNO ")]
        [InlineData(false, " Registering Client with VNO ")]
        public void ZNetAwake_RecordsTheSide(bool hostsWorld, string line)
        {
            PluginTests.RunZNetAwake(hostsWorld);
            Assert.Equal(hostsWorld, VNOState.AmIAServer);
            Assert.True(VNOState.AmIAServerBeenSet);
            Assert.Contains(line, this.log.ToString());
        }

        [Fact]
        public void ZNetAwake_WhilePluginIsOff_RecordsNothing()
        {
            // With the plug-in off, the constructor's defaults must stay untouched.
            VNOState.VNOACTIVE = false;
            PluginTests.RunZNetAwake(false);
            Assert.True(VNOState.AmIAServer);
            Assert.False(VNOState.AmIAServerBeenSet);
        }

        [Fact]
        public void Client_RaisesThroughClientApi()
        {
            SteamAPI.Init();
            PluginTests.RunZNetAwake(false);
            new ZSteamSocket();
            PluginTests.AssertRaised(SteamNetworkingUtils.ConfigValues);
            Assert.Contains(" ... Client Network Patch Complete", this.log.ToString());
        }

        [Fact]
        public void DedicatedServer_RaisesThroughGameServerApi()
        {
            GameServer.Init();
            PluginTests.RunZNetAwake(true);
            new ZSteamSocket();
            PluginTests.AssertRaised(SteamGameServerNetworkingUtils.ConfigValues);
            Assert.Contains(" ... Server Network Patch Complete", this.log.ToString());
        }

        [Fact]
        public void HostWithoutGameServerApi_FallsBackToClientApi()
        {
            // The world is hosted, but only the client API runs, so the side is expected to end up
            // as client.
            SteamAPI.Init();
            PluginTests.RunZNetAwake(true);
            new ZSteamSocket();
            Assert.False(VNOState.AmIAServer);
            PluginTests.AssertRaised(SteamNetworkingUtils.ConfigValues);
        }

        [Fact]
        public void FailedClientPatch_SwitchesPluginOff()
        {
            // No side is started, so the client patch's SetConfigValue throws. Afterwards the
            // plug-in is expected to be off, and later sockets to set nothing, even once the API
            // runs.
            PluginTests.RunZNetAwake(false);
            new ZSteamSocket();
            Assert.False(VNOState.VNOACTIVE);
            Assert.DoesNotContain(" ... Server Network Patch Complete", this.log.ToString());
            SteamAPI.Init();
            new ZSteamSocket();
            Assert.Empty(SteamNetworkingUtils.ConfigValues);
        }

        [Fact]
        public void SocketBeforeZNetAwake_SkipsPatch()
        {
            // The socket comes before ZNet.Awake, so no side is recorded yet.
            SteamAPI.Init();
            new ZSteamSocket();
            Assert.Contains(" RGC Called : State Unregistered : Skipping Patch ", this.log.ToString());
            Assert.Empty(SteamNetworkingUtils.ConfigValues);
        }
    }
}
