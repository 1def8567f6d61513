/*
 * Loads XML config resources by Unity Resources path and turns them into typed objects with
 * XmlSerializer, through one lazily created shared instance. GetConfig parses each id once and
 * caches the result, so every later call with that id returns the same object. ParseConfigXml
 * keeps one serializer per type and reuses it. The cache key is the id alone, so asking for one id
 * under two different types returns the first object and the cast to the second type throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace Configs
{
    public class ConfigFactory
    {
        private static ConfigFactory instance;

        private ConfigFactory()
        {
        }

        public static ConfigFactory Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ConfigFactory();
                }

                return instance;
            }
        }

        /// <summary>
        /// Parsed configs keyed by resource path; entries are never removed.
        /// </summary>
        private Dictionary<string, object> idToConfigDict = new Dictionary<string, object>();
        private Dictionary<Type, XmlSerializer> typeToSerializerDict = new Dictionary<Type, XmlSerializer>();

        public T GetConfig<T>(string id)
        {
            if (!this.idToConfigDict.ContainsKey(id))
            {
                // Resources.Load returns null when nothing exists at that path, and that case
                // becomes an ArgumentException naming the id.
                var source = Resources.Load(id);

                if (source == null)
                {
                    throw new ArgumentException("No resource found: " + id);
                }

                var textAsset = UnityEngine.Object.Instantiate(source) as TextAsset;
                this.idToConfigDict[id] = ParseConfigXml<T>(textAsset.text);
            }

            return (T)this.idToConfigDict[id];
        }

        public T ParseConfigXml<T>(string xmlText)
        {
            T config;
            using (XmlReader reader = XmlReader.Create(new StringReader(xmlText)))
            {
                Type configType = typeof(T);

                if (!this.typeToSerializerDict.ContainsKey(configType))
                {
                    this.typeToSerializerDict[configType] = new XmlSerializer(configType);
                }

                XmlSerializer serializer = this.typeToSerializerDict[configType];

                try
                {
                    config = (T)serializer.Deserialize(reader);
                }
                catch (Exception ex)
                {
                    // Any deserialization failure is rethrown with the full XML text in the
                    // message, so the bad resource can be found.
                    throw new InvalidOperationException("Error deserializing config: " + xmlText, ex);
                }
            }

            return config;
        }
    }
}
