/*
 * Texture helpers: a power-of-two test and a routine that rebuilds a texture with new mipmap, wrap
 * and filtering settings.
 */
using System;
using UnityEngine;

namespace com.sytelor
{
    public sealed class TextureUtility
    {
        public static bool IsPowerOf2(int number)
        {
            // A power of two has one set bit, so clearing its lowest set bit leaves zero: 8 & 7 is
            // 0 (true), while 6 & 5 is 4 (false); 0 also passes.
            if((number & (number - 1)) == 0)
            {
                return true;
            }

            return false;
        }

        public static Texture2D Setting(Texture2D texture2D, bool mipmap, TextureWrapMode wrapMode)
        {
            if(texture2D == null)
            {
                return null;
            }
            
            // RGB24 textures round-trip through JPG and all other formats through PNG; Unity can
            // only encode a readable texture.
            byte[] bytes = texture2D.format == TextureFormat.RGB24 ? texture2D.EncodeToJPG() : texture2D.EncodeToPNG();
            Texture2D copy = new Texture2D(texture2D.width, texture2D.height, texture2D.format, mipmap);
            copy.LoadImage(bytes);
            copy.wrapMode = wrapMode;
            if(mipmap)
            {
                copy.filterMode = FilterMode.Trilinear;
                copy.anisoLevel = 16;
            }
            
            // The input texture is destroyed, so callers must switch to the returned copy.
            UnityEngine.Object.Destroy(texture2D);
            return copy;
        }
    }
}
