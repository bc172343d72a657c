/*
 * Shares a texture on Android: encodes it as PNG, then Base64, and passes title, message and text
 * to a static shareImage method on a native Java class, disposing the class handle afterwards.
 */
using UnityEngine;

namespace Services.API
{
    public class ShareAPI
    {
        public static void ShareImage(string title, string message, Texture2D texture)
        {
            byte[] fileContents = texture.EncodeToPNG();
            string encodedText = System.Convert.ToBase64String(fileContents);
            AndroidJavaClass unityPlayer = new AndroidJavaClass("themascoteers.com.nativeshare.NativeShare");

            using (unityPlayer)
            {
                unityPlayer.CallStatic("shareImage", title, message, encodedText);
            }
        }

        
    }
}
