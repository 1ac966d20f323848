using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace HatfShared
{
    /// <summary>
    /// Base of every config class; each subclass is bound to the settings section of its name.
    /// </summary>
    public abstract class HBaseConfig
    {
    }

    public class HatfSharedConfig : HBaseConfig
    {
        /// <summary>
        /// In seconds.
        /// </summary>
        public int HttpRequestTimeout { get; set; }
    }

    public class HConfigManager
    {
        private static readonly Dictionary<Type, HBaseConfig> Configs = new Dictionary<Type, HBaseConfig>();

        /// <summary>
        /// The settings file is an embedded resource of one of the assemblies, found by its name.
        /// </summary>
        public static void LoadConfigs(string fileName, List<string> assemblies)
        {
            var loaded = assemblies.Distinct().Select(Assembly.Load).ToList();
            var settings = new JObject();
            foreach (var assembly in loaded)
            {
                var resource = assembly.GetManifestResourceNames().FirstOrDefault(m => m.EndsWith(fileName));
                if (resource == null) continue;
                using (var reader = new StreamReader(assembly.GetManifestResourceStream(resource)))
                {
                    settings.Merge(JObject.Parse(reader.ReadToEnd()));
                }
            }

            foreach (var type in loaded.SelectMany(m => m.GetTypes()).Where(m => m.IsSubclassOf(typeof(HBaseConfig)) && !m.IsAbstract))
            {
                Configs[type] = (HBaseConfig)(settings[type.Name]?.ToObject(type) ?? Activator.CreateInstance(type));
            }
        }

        public static T Get<T>() where T : HBaseConfig
        {
            return (T)Configs[typeof(T)];
        }
    }
}
