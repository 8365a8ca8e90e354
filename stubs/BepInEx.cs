// Stand-in for BepInEx, the plug-in loader, which can't run here: only what the plug-in uses.
using System;

namespace BepInEx
{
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
    /// A plug-in, whose Logger is named after its BepInPlugin name.
    /// </summary>
    public abstract class BaseUnityPlugin
    {
        protected BaseUnityPlugin()
        {
            this.Logger = new BepInEx.Logging.ManualLogSource(((BepInPlugin)Attribute.GetCustomAttribute(this.GetType(), typeof(BepInPlugin))).Name);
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
        private readonly string sourceName;

        public ManualLogSource(string sourceName)
        {
            this.sourceName = sourceName;
        }

        public void LogInfo(object data)
        {
            System.Console.WriteLine("[Info : " + this.sourceName + "] " + data);
        }
    }
}
