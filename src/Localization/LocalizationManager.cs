/*
 * Keeps one shared table of localized strings filled from properties-style text resources, and
 * looks strings up by key. ParsePropertiesResource loads a TextAsset from Resources and passes its
 * text to PropsParser, which writes into the table. A later resource therefore overrides an
 * earlier one on the same key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Localization {
    public class LocalizationManager {
        private static LocalizationManager instance;

        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static LocalizationManager Instance {
            get {
                if (instance == null) {
                    instance = new LocalizationManager();
                }
                return instance;
            }
        }

        private LocalizationManager() {
        }

        /// <summary>
        /// Unknown keys yield the literal text NULL rather than an exception.
        /// </summary>
        public string GetString(string key) {
            return strings.ContainsKey(key) ? strings[key] : "NULL";
        }

        /// <summary>
        /// The value's {0}, {1} placeholders are filled by string.Format, which throws
        /// FormatException if the value references more arguments than were given.
        /// </summary>
        public string GetString(string key, params object[] substitutes) {
            return strings.ContainsKey(key) ? string.Format(strings[key], substitutes) : "NULL";
        }

        public void ParsePropertiesResource(string path) {
            UnityEngine.Object foundResource = Resources.Load(path);
            if (foundResource == null) {
                throw new ArgumentException("No resource found: " + path);
            }
            TextAsset propertiesTextAsset = UnityEngine.Object.Instantiate(foundResource) as TextAsset;
            PropsParser.Parse(propertiesTextAsset.text, strings);
        }

        public static string String(string key) {
            return Instance.GetString(key);
        }

        public static string String(string key, params object[] substitutes) {
            return Instance.GetString(key, substitutes);
        }
    }

    public static class PropsParser {
        /// <summary>
        /// A line counts only if its first equals sign comes after the first character and the line
        /// does not begin with ! or #. The key is trimmed, and the value is everything after that
        /// equals sign with leading spaces dropped. A leading backslash is removed instead of the
        /// spaces, so "pad=\  Hi" keeps "  Hi", while "title =  Hi" gives Hi.
        /// </summary>
        public static void Parse(string source, Dictionary<string, string> target) {
            using (StringReader reader = new StringReader(source)) {
                while (true) {
                    string line = reader.ReadLine();
                    if (line == null) {
                        break;
                    }
                    int i = line.IndexOf('=');
                    if (i > 0 && !line.StartsWith("!") && !line.StartsWith("#")) {
                        string key = line.Substring(0, i).Trim();
                        string value =  line.Substring(i + 1);
                        if (value.Length > 0 && value.StartsWith("\\")) {
                            target[key] = value.Substring(1);
                        } else {
                            target[key] = value.TrimStart(' ');
                        }
                    }
                }
            }
        }
    }
}
