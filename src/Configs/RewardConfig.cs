/*
 * Reward entry read from XML: a reward type and amount, an avatar prop type with separate male and
 * female avatar prop ids, and a description. No defaults are set, so absent elements stay null or
 * zero.
 */
using System.Xml.Serialization;

namespace Configs
{
    public class RewardConfig
    {
        public RewardConfig()
        {
        }

        public RewardType Type
        {
            get;

            // Serialization only
            set;
        }

        public int Amount
        {
            get;

            // Serialization only
            set;
        }

        public AvatarPropType AvatarPropType
        {
            get;

            // Serialization only
            set;
        }

        public string MaleAvatarPropId
        {
            get;

            // Serialization only
            set;
        }

        public string FemaleAvatarPropId
        {
            get;

            // Serialization only
            set;
        }

        public string Description
        {
            get;

            // Serialization only
            set;
        }
    }
}
