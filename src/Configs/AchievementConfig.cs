/*
 * Holds an achievement ID read from the XML element AchivementId_GooglePlay.
 */
using System;
namespace Configs
{
    public class AchievementConfig
    {
        [System.Xml.Serialization.XmlElementAttribute("AchivementId_GooglePlay")]
        public String AchivementId { get; set; }
    }
}
