// Stand-in for the game's own classes, which can't run here: only what the plug-in patches and the host's part calls.
using System.Runtime.CompilerServices;

public class ZNet
{
    /// <summary>
    /// Whether this game hosts the world; the host's part sets it before Unity calls Awake.
    /// </summary>
    public static bool HostsWorld { get; set; }

    private bool m_isServer;

    /// <summary>
    /// Called by Unity; not inlined, so that its patch runs, as is RegisterGlobalCallbacks.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        this.m_isServer = ZNet.HostsWorld;
    }
}

public class ZSteamSocket
{
    public ZSteamSocket()
    {
        ZSteamSocket.RegisterGlobalCallbacks();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void RegisterGlobalCallbacks()
    {
    }
}
