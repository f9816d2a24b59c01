/*
 * Turns the current localization language and the device's system language into short strings,
 * falling back to English whenever the language is not Chinese, English or Spanish.
 */
using Vectorform.Hysight;
using Lean;
using UnityEngine;

namespace com.sytelor
{
    public class LanguageManager : Singleton<LanguageManager>
    {   
        public string CurrentLanguageAbbr
        {
            get
            {
                // Each mapped name returns its enum member's name, so "Spanish" gives "es"; any
                // other language name, or a null Instance, gives "en".
                if (null != Singleton<LanguageManager>.Instance)
                {
                    switch (LeanLocalization.CurrentLanguage)
                    {
                        case "Chinese":
                            return LanguageType.zh.ToString();
                        case "English":
                            return  LanguageType.en.ToString();
                        case "Spanish":
                            return  LanguageType.es.ToString();
                        default:
                            return LanguageType.en.ToString();
                    }
                }
                return LanguageType.en.ToString();
            }
        }

        public string SystemLanguage
        {
            get
            {
                if (null != Singleton<LanguageManager>.Instance)
                {
                    // All three Chinese variants collapse to "Chinese", so the result is always
                    // "Chinese", "English" or "Spanish", the same names CurrentLanguageAbbr
                    // switches on.
                    switch (Application.systemLanguage)
                    {
                        case UnityEngine.SystemLanguage.ChineseSimplified:
                        case UnityEngine.SystemLanguage.ChineseTraditional:
                        case UnityEngine.SystemLanguage.Chinese:
                            return UnityEngine.SystemLanguage.Chinese.ToString();
                        case UnityEngine.SystemLanguage.English:
                            return UnityEngine.SystemLanguage.English.ToString();
                        case UnityEngine.SystemLanguage.Spanish:
                            return UnityEngine.SystemLanguage.Spanish.ToString();
                        default:
                            return UnityEngine.SystemLanguage.English.ToString();
                    }
                }
                return UnityEngine.SystemLanguage.English.ToString();
            }
        }
    }
}
