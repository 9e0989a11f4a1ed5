/*
 * Keeps a process-wide string dictionary of settings, filled from "key=value" text or typed Add
 * calls, and reads values back as string, int, float or bool. A later write to an existing key
 * overwrites it, and a missing key reads as empty, 0 or false.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class GameConfig 
{
    static Dictionary<string, string> configs = new Dictionary<string, string>();

    public static void Set(string _text)
    {
        Set(_text.Split('\n'));
    }

    public static void Set(string[] _lines)
    {
        for (int i = 0; i < _lines.Length; i++)
        {
            string temp = _lines[i].Trim();
            // All spaces are removed, not only the outer ones, so values cannot contain spaces.
            // Trim has already dropped a trailing \r, so " speed = 1.5 \r" becomes "speed=1.5".
            temp = temp.Replace(" ", string.Empty);
            string[] templine = temp.Split('=');
            // Lines without '=' are skipped, and with extra '=' only the first two parts count, so
            // "a=b=c" stores "b".
            if (templine.Length < 2)
            {
                continue;
            }
            if (configs.ContainsKey(templine[0]))
            {
                configs[templine[0]] = templine[1];
            }
            else
            {
                configs.Add(templine[0], templine[1]);
            }
        }
    }

    public static void Add(string _key, string _value)
    {
        if (configs.ContainsKey(_key))
        {
            configs[_key] = _value;
        }
        else
        {
            configs.Add(_key, _value);
        }
    }

    public static void Add(string _key, double _value)
    {
        Add(_key, _value.ToString(CultureInfo.InvariantCulture));
    }

    public static void Add(string _key, bool _value)
    {
        Add(_key, _value.ToString());
    }

    static string TryGet(string _key)
    {
        if (configs.ContainsKey(_key))
        {
            return configs[_key];
        }
        return string.Empty;
    }

    public static string Get(string _key)
    {
        return TryGet(_key);
    }

    public static int GetInt(string _key)
    {
        int result = 0;
        // Parses with the current culture; an empty or non-numeric value yields 0.
        int.TryParse(TryGet(_key), out result);
        return result;
    }

    public static float GetFloat(string _key)
    {
        float result = 0;
        float.TryParse(TryGet(_key), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        return result;
    }

    public static bool GetBool(string _key)
    {
        string temp = TryGet(_key).ToLower();
        if (string.IsNullOrEmpty(temp))
        {
            return false;
        }
        else if (
            temp.Equals("false") ||
            temp.Equals("no") ||
            temp.Equals("null") ||
            temp.Equals("nil"))
        {
            return false;
        }
        // Anything else counts as true, including "0". Add(bool) stores "True" or "False", which
        // ToLower turns into matching values.
        return true;
    }
}
