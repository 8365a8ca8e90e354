// Stand-in for the game's own classes, which can't run here: only what the plug-in patches and the host's part calls.
using System.Runtime.CompilerServices;

/// <summary>
/// The game's network manager. Unity calls its private Awake, which records whether this game
/// hosts the world. Not inlined, so that a patch on it runs.
/// </summary>
public class ZNet
{
    /// <summary>
    /// Whether this game hosts the world (a dedicated server or a player hosting); the host's part
    /// sets it before Awake runs.
    /// </summary>
    public static bool HostsWorld { get; set; }

    private bool m_isServer;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        this.m_isServer = ZNet.HostsWorld;
    }
}

/// <summary>
/// A Steam socket; opening one registers the game's Steam callbacks.
/// </summary>
public class ZSteamSocket
{
    public ZSteamSocket()
    {
        ZSteamSocket.RegisterGlobalCallbacks();
    }

    /// <summary>
    /// Registers nothing here; not inlined, so that a patch on it runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void RegisterGlobalCallbacks()
    {
    }
}
