/*
 * Wraps Unity PlayerPrefs. Ints are saved under a key prefixed with the key's hash code, as text
 * in the form "<value hash>$<value>", and are read back by parsing the part after the '$'. Strings
 * pass through under their raw keys, and every setter saves immediately.
 */
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System;
using System.Xml.Serialization;

using UnityEngine;

public static class KTPlayerPrefs
{
    static public void SetInt(string key, int val)
    {
        PlayerPrefs.SetString(GetKey(key), GetValue(val));
        PlayerPrefs.Save();
    }

    static public int GetInt(string key)
    {
        return GetActualValue(key);
    }

    static public void SetString(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
         PlayerPrefs.Save();
    }

    static public string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    static public void Reset()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A missing key yields an empty string, which splits into one piece, so unset or malformed
    /// entries read as 0. A second piece that fails to parse also gives 0.
    /// </summary>
    static int GetActualValue(string key)
    {
        string val = PlayerPrefs.GetString(GetKey(key));

        if(val != null)
        {
            string[] vals = val.Split('$');

            if(vals.Length > 1)
            {
                int retVal = 0;

                int.TryParse(vals[1], out retVal);

                return retVal;
            }
            else
            {
                return 0;
            }
        }

        return 0;
    }

    static string GetKey(string key)
    {
        // SetInt and GetInt both build keys here, so one name always maps to the same stored key.
        // SetString and GetString skip this, so an int and a string with the same name are kept
        // under different keys.
        return string.Empty + key.GetHashCode() + key;
    }

    static string GetValue(int val)
    {
        return string.Empty + val.GetHashCode() + '$' + val;
    }
}
