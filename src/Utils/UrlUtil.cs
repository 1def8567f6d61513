/*
 * Builds file URLs for bundled assets under the streaming-assets folder and opens external pages,
 * mail and store links through the platform's URL handler.
 */
using UnityEngine;

namespace Utils
{
    public static class UrlUtil
    {
        public static readonly string BaseAssetUrl;

        static UrlUtil()
        {
            // Set in the static constructor because streamingAssetsPath is only known at run time
            // and cannot be a constant.
            BaseAssetUrl = Application.streamingAssetsPath + "/Assets/Bundles/";
        }

        public static string ResolveAssetUrl(string id)
        {
            // System.Uri turns the absolute path into a file URI and escapes characters such as
            // spaces, so a folder named "My Game" becomes "My%20Game".
            return new System.Uri(BaseAssetUrl + id).AbsoluteUri;
        }

        public static void OpenFacebookAppLink()
        {
            Application.OpenURL("http://facebook.com/dinerstudiogames");
        }

        public static void OpenTwitterAppLink()
        {
            Application.OpenURL("https://twitter.com/DinerStudioGames");
        }

        public static void OpenContactUsLink()
        {
            Application.OpenURL("mailto:info@dinerstudio.example");
        }

        public static void OpenPrivacyPolicyLink()
        {
            Application.OpenURL("http://www.dinerstudio.example/privacy/");
        }

        public static void ShareScoreOnTwitter(int score)
        {
            // The localized text is formatted with the score and then URL-escaped, so spaces and
            // symbols survive as the tweet query parameter.
            Application.OpenURL(
                "http://twitter.com/intent/tweet?text=" +
                WWW.EscapeURL(global::Localization.LocalizationManager.String("twitter_share_score_android", score))
            );
        }

        public static void OpenRateUsLink()
        {
            // The market scheme opens the store app's listing on Android rather than a web page.
            Application.OpenURL("market://details?id=com.example.penguindiner3d");
        }
    }
}
