// Stand-in for BepInEx, the plug-in loader that can't run here: only the members that the plug-in uses.
// BaseUnityPlugin is a plain class, and its Logger writes to standard output.
using System;

namespace BepInEx
{
    /// <summary>
    /// Marks a plug-in class; its name names the plug-in's log source.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.Name = Name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// Base of a plug-in, created by the loader, which then calls the plug-in's Awake.
    /// </summary>
    public abstract class BaseUnityPlugin
    {
        protected BaseUnityPlugin()
        {
            BepInPlugin plugin = (BepInPlugin)Attribute.GetCustomAttribute(this.GetType(), typeof(BepInPlugin));
            this.Logger = new BepInEx.Logging.ManualLogSource(plugin.Name);
        }

        protected BepInEx.Logging.ManualLogSource Logger { get; }
    }
}

namespace BepInEx.Logging
{
    /// <summary>
    /// A named log source that writes each line to standard output.
    /// </summary>
    public class ManualLogSource
    {
        public ManualLogSource(string sourceName)
        {
            this.SourceName = sourceName;
        }

        public string SourceName { get; }

        public void LogInfo(object data)
        {
            System.Console.WriteLine("[Info : " + this.SourceName + "] " + data);
        }
    }
}
