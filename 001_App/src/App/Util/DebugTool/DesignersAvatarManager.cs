/*
 * Builds file paths under Assets/DebugAvatar for avatar part textures, front-facing or mirrored,
 * and loads them as Texture2D; an empty name maps to the shared 0.png placeholder.
 */
using UnityEngine;

namespace App.Util.DebugTool
{
    public class DesignersAvatarManager : MonoBehaviour
    {
        public const string TEXTURE_PATH_LOCAL = "Assets/DebugAvatar/";
        public const string FRONT_TEXTURE_PATH_LOCAL = TEXTURE_PATH_LOCAL + "Front/";
        public const string REVERSE_TEXTURE_PATH_LOCAL = TEXTURE_PATH_LOCAL + "Reverse/";
        public const string FRONT_PRESSED_TEXTURE_PATH_LOCAL = FRONT_TEXTURE_PATH_LOCAL + "Pressed/";
        public const string APENDIX = ".png";
        public const string EMPTY_AVATAR_ITEM = "0";

        public static string getLocalTexturePath(string category, string name, bool hFlip)
        {
            // An empty or null name ignores category and flip and gives
            // Assets/DebugAvatar/Front/0.png.
            if (string.IsNullOrEmpty(name))
            {
                return FRONT_TEXTURE_PATH_LOCAL + EMPTY_AVATAR_ITEM + APENDIX;
            }

            string basePath = hFlip ? REVERSE_TEXTURE_PATH_LOCAL : FRONT_TEXTURE_PATH_LOCAL;
            // Example: category "hair", name "a1" and hFlip true give
            // Assets/DebugAvatar/Reverse/hair/a1.png.
            return basePath + category + "/" + name + APENDIX;
        }

        public static string getLocalTexturePath(string category, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return FRONT_TEXTURE_PATH_LOCAL + EMPTY_AVATAR_ITEM + APENDIX;
            }

            return FRONT_TEXTURE_PATH_LOCAL + category + "/" + name + APENDIX;
        }

        public static Texture2D loadLocalImage(string path)
        {
            // Resources.LoadAssetAtPath reads by project path and works only in the editor; a
            // missing file or a non-texture asset yields null through the as cast.
            return Resources.LoadAssetAtPath(path, typeof(Texture2D)) as Texture2D;
        }

        public static Texture2D getLocalPathAndLoadLocalImage(string category, string name, bool hFlip)
        {
            return loadLocalImage(getLocalTexturePath(category, name, hFlip));
        }

        public static Texture2D getLocalPathAndLoadLocalImage(string category, string name)
        {
            return loadLocalImage(getLocalTexturePath(category, name));
        }

        public static bool isEmptyAvatarItem(string name)
        {
            // Treats both an empty name and the literal "0" as no item.
            return string.IsNullOrEmpty(name) || name == EMPTY_AVATAR_ITEM;
        }
    }
}
