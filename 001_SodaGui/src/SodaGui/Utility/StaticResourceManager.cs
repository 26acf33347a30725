/*
 * Looks up WPF resources by key from XAML resource dictionaries built into the running assembly.
 * Each public method turns its input into a relative path prefixed with the executing assembly's
 * name and a semicolon. The private overload loads the dictionary for that path once, caches it in
 * a static map and indexes it by key.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace SodaGui.Utility
{
    /// <summary>
    /// Manage StaticResource
    /// </summary>
    public class StaticResourceManager
    {
        /// <summary>
        /// Cache of loaded dictionaries, keyed by the full assembly-qualified path string and
        /// shared by all callers for the life of the process, so each XAML file is parsed only on
        /// its first request.
        /// </summary>
        private static Dictionary<string, ResourceDictionary> resourceDictionaries =
            new Dictionary<string, ResourceDictionary>();

        /// <summary>
        /// Get StaticResource
        /// </summary>
        public static object GetStaticResource(Models.StaticResourceType type, string key)
        {
            var uri = string.Empty;
            // Each resource type maps to one XAML file under Views/Styles; for example, Color
            // reads ColorStyle.xaml.
            switch (type)
            {
                case Models.StaticResourceType.Color:
                    uri = "component/Views/Styles/ColorStyle.xaml";
                    break;
                case Models.StaticResourceType.Number:
                    uri = "component/Views/Styles/NumberStyle.xaml";
                    break;
                case Models.StaticResourceType.Image:
                    uri = "component/Views/Styles/ImageStyle.xaml";
                    break;
                case Models.StaticResourceType.TextBlock:
                    uri = "component/Views/Styles/TextBlockStyle.xaml";
                    break;
                case Models.StaticResourceType.DropDown:
                    uri = "component/Views/Styles/ComboBoxStyle.xaml";
                    break;
                case Models.StaticResourceType.DataTemplate:
                    uri = "component/Views/Styles/DataInsightResultTemplate.xaml";
                    break;
                default:
                    break;
            }

            // Builds a string of the form AssemblyName;component/Views/Styles/ColorStyle.xaml, the
            // same form GetStaticResourceWithPath builds from a caller's path.
            return StaticResourceManager.GetStaticResource(string.Format("{0};{1}", Assembly.GetExecutingAssembly().GetName().Name, uri), key);
        }

        public static object GetStaticResourceWithPath(string path, string key)
        {
            return StaticResourceManager.GetStaticResource(string.Format("{0};{1}", Assembly.GetExecutingAssembly().GetName().Name, path), key);
        }

        /// <summary>
        /// Get StaticResource
        /// </summary>
        private static object GetStaticResource(string uri, string key)
        {
            object resource = null;

            // An empty key returns null without loading any dictionary.
            if (!string.IsNullOrEmpty(uri) && !string.IsNullOrEmpty(key))
            {
                ResourceDictionary dictionary;

                if (resourceDictionaries.TryGetValue(uri, out dictionary) == false)
                {
                    dictionary = new ResourceDictionary();
                    var uriResource = new Uri(uri, UriKind.RelativeOrAbsolute);

                    // Setting Source parses the XAML; if it throws, the next line is not reached,
                    // so nothing is cached and a later call tries again.
                    dictionary.Source = uriResource;
                    resourceDictionaries[uri] = dictionary;
                }

                resource = dictionary[key];
            }

            return resource;
        }
    }
}
