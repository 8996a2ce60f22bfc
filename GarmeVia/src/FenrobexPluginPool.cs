using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace GarmeVia
{
    /// <summary>
    /// The plug-ins found in the assemblies of the plug-ins folder. A plug-in is active unless its
    /// name is in the inactive list kept in the settings, so a new one starts active.
    /// </summary>
    public class FenrobexPluginPool
    {
        static readonly FenrobexVar<string> InactivePlugins = new FenrobexVar<string>("FenrobexInactivePlugins", StorageType.SystemVar);

        List<FenrobexPlugin> _plugins = new List<FenrobexPlugin>();

        public FenrobexPluginPool()
        {
            CheckPlugins();
        }

        public List<FenrobexPlugin> Plugins
        {
            get { return _plugins; }
        }

        /// <summary>
        /// Lists the plug-ins not listed yet, makes the first IMetaData found the details control
        /// (in place of EmptyMetaData), then initializes each active plug-in once.
        /// </summary>
        public void CheckPlugins()
        {
            List<string> inactive = InactivePlugins.Value().ToList(";");

            foreach (string path in Directory.GetFiles(FenrobexFoldersEnum.PluginsFolder.Value(), "*.dll"))
                foreach (Type type in Assembly.LoadFrom(path).GetExportedTypes().Where(z => z.IsClass && !z.IsAbstract))
                {
                    if (typeof(IPlugIn).IsAssignableFrom(type) && !_plugins.Any(z => z.Plugin.GetType() == type))
                    {
                        IPlugIn plugin = (IPlugIn)Activator.CreateInstance(type);
                        _plugins.Add(new FenrobexPlugin(plugin, path, !inactive.Contains(plugin.PluginName)));
                    }
                    else if (typeof(IMetaData).IsAssignableFrom(type) && FenrobexStatusVarsEnum.MetaDataControl.Value() is EmptyMetaData)
                        FenrobexStatusVarsEnum.MetaDataControl.Set((IMetaData)Activator.CreateInstance(type));
                }

            foreach (FenrobexPlugin plugin in _plugins.Where(z => z.IsActivated && !z.IsInicialized))
            {
                plugin.Plugin.Inicialize();
                plugin.IsInicialized = true;
            }
        }

        /// <summary>
        /// Flips the plug-in's state and saves the names of the inactive ones. An activated plug-in
        /// starts at the next CheckPlugins; a deactivated one that already started runs until the
        /// program restarts.
        /// </summary>
        public void ChangeActiveStatus(FenrobexPlugin Plugin)
        {
            Plugin.IsActivated = !Plugin.IsActivated;
            InactivePlugins.Set(_plugins.Where(z => !z.IsActivated).Select(z => z.Plugin.PluginName).ToString(";"));
        }
    }

    public class FenrobexPlugin
    {
        public FenrobexPlugin(IPlugIn Plugin, string PluginPath, bool IsActivated)
        {
            this.Plugin = Plugin;
            this.PluginPath = PluginPath;
            this.IsActivated = IsActivated;
        }

        public IPlugIn Plugin { get; }
        public string PluginPath { get; }
        public bool IsActivated { get; internal set; }
        internal bool IsInicialized { get; set; }

        /// <summary>Control_PluginsSettings lists the plug-ins by this text.</summary>
        public override string ToString() => Plugin.PluginName;
    }
}
