/*
 * Stores SDK values in Unity PlayerPrefs: each Save overload sets the key and flushes to disk at
 * once, and each Get returns the stored value, or the given default when the key is absent.
 * LPayment keeps its pay totals and success counts this way.
 */
using UnityEngine;

namespace LSDK
{
    /// <summary>
    /// SDK的本地存储 (PlayerPrefs, saved at once).
    /// </summary>
    public static class LPlayerUtils
    {
        /// <summary>
        /// Since every Save flushes, the four saves in LPayment.RecordPay write to disk four times.
        /// </summary>
        public static void Save(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        public static void Save(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        public static void Save(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
            PlayerPrefs.Save();
        }

        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }
    }
}
