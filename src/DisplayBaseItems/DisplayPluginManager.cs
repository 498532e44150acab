using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using DisplayInterfaces;

namespace DisplayBaseItems
{
    /// <summary>
    /// Holds one instance of each display plug-in class: those found in the plug-in
    /// assemblies of a folder, and those added by the factories.
    /// </summary>
    public class DisplayPluginManager
    {
        private List<object> m_Plugins = new List<object>();

        /// <summary>
        /// Creates one instance of each public class marked [DisplayPlugin] in each DLL of the folder.
        /// A file that is not a loadable assembly, and a class that cannot be created, are skipped.
        /// </summary>
        public void LoadPlugins(string Folder)
        {
            foreach (string file in Directory.GetFiles(Folder, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetExportedTypes();
                }
                catch (Exception)
                {
                    continue;
                }

                foreach (Type type in types)
                {
                    if (type.IsClass && !type.IsAbstract &&
                        type.IsDefined(typeof(DisplayPluginAttribute), false) &&
                        !ItemKeyPresent(type.FullName))
                    {
                        try
                        {
                            AddPlugin(Activator.CreateInstance(type));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        public void AddPlugin(object Plugin)
        {
            m_Plugins.Add(Plugin);
        }

        /// <summary>
        /// True if an instance of the class with this full type name is held.
        /// </summary>
        public bool ItemKeyPresent(string Key)
        {
            foreach (object plugin in m_Plugins)
            {
                if (plugin.GetType().FullName == Key)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The instances whose class implements the interface of this name.
        /// </summary>
        public ReadOnlyCollection<object> InterfaceList(string InterfaceName)
        {
            List<object> list = new List<object>();
            foreach (object plugin in m_Plugins)
            {
                if (plugin.GetType().GetInterface(InterfaceName) != null)
                {
                    list.Add(plugin);
                }
            }
            return list.AsReadOnly();
        }
    }
}
