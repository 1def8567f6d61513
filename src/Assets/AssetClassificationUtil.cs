/*
 * Reports screen size independent of orientation and maps resource file names to asset
 * classification flags. Current is assigned only in the static constructor, so it is always Pad.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Assets
{
    public static class AssetClassificationUtil
    {
        public const string Phone = "phone";
        public const string Phone2x = "phone2x";
        public const string PhoneWide = "phoneWide";
        public const string PhoneWide2x = "phoneWide2x";
        public const string Pad = "pad";
        public const string Pad2x = "pad2x";
        
        static AssetClassificationUtil()
        {
            Current = AssetClassification.Pad;
        }

        public static AssetClassification Current { get; private set; }

        public static int ClassifiedScreenWidth
        {
            // The longer side counts as width and the shorter as height, so portrait and landscape
            // give the same values.
            get { return Math.Max(Screen.width, Screen.height); }
        }

        public static int ClassifiedScreenHeight
        {
            get { return Math.Min(Screen.width, Screen.height); }
        }

        public static Vector2 ClassifiedScreenSize
        {
            get { return new Vector2(ClassifiedScreenWidth, ClassifiedScreenHeight); }
        }

        /// <summary>
        /// Takes the last path segment, cuts it at the first '.', splits the rest on '@' and ORs a
        /// flag for each token that exactly matches a constant; with no match it returns Universal.
        /// </summary>
        public static AssetClassification Resolve(string resourceFullName)
        {
            AssetClassification cls = AssetClassification.None;
            var fileName = resourceFullName.Split('/').Last().Split('.').First();
            var tokens = fileName.Split('@');
            if(tokens.Contains(Phone))
            {
                cls |= AssetClassification.Phone;
            }
            if(tokens.Contains(Phone2x))
            {
                cls |= AssetClassification.Phone2x;
            }
            if(tokens.Contains(PhoneWide))
            {
                cls |= AssetClassification.PhoneWide;
            }
            if(tokens.Contains(PhoneWide2x))
            {
                cls |= AssetClassification.PhoneWide2x;
            }
            if(tokens.Contains(Pad))
            {
                cls |= AssetClassification.Pad;
            }
            if(tokens.Contains(Pad2x))
            {
                cls |= AssetClassification.Pad2x;
            }

            return cls == AssetClassification.None ? AssetClassification.Universal : cls;
        }
    }
}
