using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SodaGui.Utility
{
    /// <summary>
    /// Delegate utilized in resolving named value. only GetStringValueOfKey() any other methods are allowed to accept.
    /// </summary>
    /// <param name="key">a key string whose value is requested.</param>
    /// <returns>the value of the key or null if not found.</returns>
    public delegate string QueryKeyValueDelegate(string key);

    /// <summary>
    /// the class that implements this interface can be registered to inform the value of keys.
    /// GetValueForKey has same signature of NameStringFormatter.QueryKeyValueDelegate.
    /// class which has QueryKeyValueDelegate can utilize it like INamedValueProvider.
    /// class which implements INamedValueProvider can used as a part of solver chain that is constructed by QueryKeyValueDelegate, but it is used to delegate invocation(GetValueForKey -> QueryKeyValueDelegate) so please take care.
    /// </summary>
    public interface INamedValueProvider
    {
        string GetValueForKey(string key);
    }

    public class DictionaryStringProvider : INamedValueProvider
    {
        protected readonly IDictionary<string, string> dic;
        public DictionaryStringProvider(IDictionary<string, string> dic)
        {
            this.dic = dic;
        }
        public string GetValueForKey(string key)
        {
            string v = null;
            // A null dictionary makes every key unresolved; on a miss TryGetValue leaves v null.
            if (null != dic) dic.TryGetValue(key, out v);
            return v;
        }
    }

    public class DelegateGlueProvider : INamedValueProvider
    {
        protected readonly QueryKeyValueDelegate dgChain;
        public DelegateGlueProvider(QueryKeyValueDelegate dg)
        {
            dgChain = dg;
        }
        public string GetValueForKey(string key)
        {
            string v = null;
            if (null != dgChain)
            {
                // Invoking the multicast delegate directly would return only the last handler's
                // result. Each handler is called in order instead, and the first non-null value
                // stops the walk, so later handlers are never called.
                foreach (QueryKeyValueDelegate d in dgChain.GetInvocationList())
                {
                    v = d(key);
                    if (v != null) break;
                }
            }
            return v;
        }
    }

    public class CompositeProvider : INamedValueProvider
    {
        protected readonly INamedValueProvider prov1st;
        protected readonly INamedValueProvider prov2nd;
        public CompositeProvider(INamedValueProvider primary, INamedValueProvider secondary)
        {
            prov1st = primary;
            prov2nd = secondary;
        }
        public string GetValueForKey(string key)
        {
            string v = null;
            // The secondary provider is asked only when the primary returns null; an empty string
            // counts as found.
            if (null == (v = prov1st.GetValueForKey(key)))
                v = prov2nd.GetValueForKey(key);
            return v;
        }
    }

    public sealed class NamedStringFormatter
    {
        private NamedStringFormatter()
        {
        }

        /////////////////////////// Static members begin.

        private static readonly Regex reg;

        static NamedStringFormatter()
        {
            // Matches ${name} where name is one or more word, whitespace or hyphen characters;
            // "${}" and nested braces do not match. Example: "a ${k-1} b" with k-1 resolving to
            // "7" gives "a 7 b".
            reg = new System.Text.RegularExpressions.Regex(@"\$\{([\w\s\-]+)\}", RegexOptions.Singleline);
        }

        /// <summary>
        /// format/construct a string by utilizing named parameters.
        /// </summary>
        /// <param name="format">strings containing any named keywords, this name rule accepts characters containing LetterOrDigit, Whitespace and - . try&quot;${&lt;want-named-keyword&gt;}&quot; assured</param>
        /// <param name="provider">INamedValueProvider which resolves named keywords</param>
        /// <returns>format string with named keywords are resolved, or original string which contains no keywords are resolved.</returns>
        public static string Format(string format, INamedValueProvider provider)
        {
            return reg.Replace(format, delegate (Match match)
            {
                GroupCollection groups = match.Groups;
                // The pattern has exactly one capture group, so Count is 2 for every match.
                string s = groups.Count == 2 ? provider.GetValueForKey(groups[1].Value) : null;
                // An unresolved key keeps the whole placeholder text. Replacement results are
                // never rescanned, so a value that itself contains ${...} is inserted literally.
                return (null == s) ? groups[0].Value : s;
            });
        }

        public static string Format(string format, QueryKeyValueDelegate provider)
        {
            // A null delegate is accepted and leaves every placeholder unchanged.
            return NamedStringFormatter.Format(format, new DelegateGlueProvider(provider));
        }
    }
}
