/*
 * Stores arrays and vectors in PlayerPrefs as one string per key, joining elements with a
 * separator on write and splitting on read. Numbers and bools use '|', and strings use a newline
 * or a caller-chosen char. A Get overload returns an empty array for a missing key, and each
 * default overload instead returns defaultSize copies of defaultValue. Set methods return false
 * for empty input or when PlayerPrefs.SetString throws.
 */
using UnityEngine;
using System;
using System.Text;

public static class PlayerPrefsX {
    /// <summary>
    /// Saved as a three-element float array, so (1, 2, 3) is stored as the string "1|2|3".
    /// </summary>
    public static bool SetVector3(string key, Vector3 vector) {
        return SetFloatArray(key, new float[] { vector.x, vector.y, vector.z });
    }

    public static Vector3 GetVector3(string key) {
        float[] floatArray = GetFloatArray(key);
        // A missing key gives an empty array and so Vector3.zero here; elements beyond the third
        // are ignored.
        if (floatArray.Length < 3) return Vector3.zero;

        return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
    }

    public static bool SetBoolArray(string key, params bool[] boolArray) {
        // Empty arrays are refused, so an empty array never reaches PlayerPrefs from here.
        if (boolArray.Length == 0) return false;

        StringBuilder boolStringBuilder = new StringBuilder();
        // Every element but the last is followed by '|', so {true, false} becomes "True|False",
        // the form Convert.ToBoolean reads back.
        for (int i = 0; i < boolArray.Length - 1; i++)
            boolStringBuilder.Append(boolArray[i]).Append("|");
        boolStringBuilder.Append(boolArray[boolArray.Length - 1]);

        // Any exception from PlayerPrefs.SetString becomes a false return instead of propagating.
        try { PlayerPrefs.SetString(key, boolStringBuilder.ToString()); }
        catch (Exception) { return false; }

        return true;
    }

    public static bool[] GetBoolArray(string key) {
        if (PlayerPrefs.HasKey(key)) {
            // Elements are split on every '|', and a piece that is not a bool makes
            // Convert.ToBoolean throw out of this method.
            string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
            bool[] boolArray = new bool[stringArray.Length];

            for (int i = 0; i < stringArray.Length; i++)
                boolArray[i] = Convert.ToBoolean(stringArray[i]);

            return boolArray;
        } else return new bool[0];
    }

    /// <summary>
    /// The stored value wins whenever the key exists, even if its length differs from defaultSize;
    /// otherwise (false, 3) gives {false, false, false}.
    /// </summary>
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize) {
        if (PlayerPrefs.HasKey(key)) return GetBoolArray(key);
        else {
            bool[] boolArray = new bool[defaultSize];
            for (int i = 0; i < defaultSize; i++) boolArray[i] = defaultValue;
            return boolArray;
        }
    }

    public static bool SetIntArray(string key, params int[] intArray) {
        if (intArray.Length == 0) return false;

        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < intArray.Length - 1; i++)
            stringBuilder.Append(intArray[i]).Append("|");
        stringBuilder.Append(intArray[intArray.Length - 1]);

        try { PlayerPrefs.SetString(key, stringBuilder.ToString()); }
        catch (Exception) { return false; }

        return true;
    }

    public static int[] GetIntArray(string key) {
        if (PlayerPrefs.HasKey(key)) {
            string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
            int[] intArray = new int[stringArray.Length];

            for (int i = 0; i < stringArray.Length; i++)
                intArray[i] = Convert.ToInt32(stringArray[i]);

            return intArray;
        } else return new int[0];
    }

    public static int[] GetIntArray(string key, int defaultValue, int defaultSize) {
        if (PlayerPrefs.HasKey(key)) return GetIntArray(key);
        else {
            int[] intArray = new int[defaultSize];
            for (int i = 0; i < defaultSize; i++) intArray[i] = defaultValue;
            return intArray;
        }
    }

    public static bool SetFloatArray(string key, params float[] floatArray) {
        if (floatArray.Length == 0) return false;

        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < floatArray.Length - 1; i++)
            stringBuilder.Append(floatArray[i]).Append("|");
        stringBuilder.Append(floatArray[floatArray.Length - 1]);

        try { PlayerPrefs.SetString(key, stringBuilder.ToString()); }
        catch (Exception) { return false; }

        return true;
    }

    public static float[] GetFloatArray(string key) {
        if (PlayerPrefs.HasKey(key)) {
            string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
            float[] floatArray = new float[stringArray.Length];

            for (int i = 0; i < stringArray.Length; i++)
                floatArray[i] = Convert.ToSingle(stringArray[i]);

            return floatArray;
        } else return new float[0];
    }

    public static float[] GetFloatArray(string key,
                                               float defaultValue, int defaultSize) {
        if (PlayerPrefs.HasKey(key)) return GetFloatArray(key);
        else {
            float[] floatArray = new float[defaultSize];
            for (int i = 0; i < defaultSize; i++) floatArray[i] = defaultValue;
            return floatArray;
        }
    }

    public static bool SetStringArray(string key, char separator,
                                      params string[] stringArray) {
        if (stringArray.Length == 0) return false;

        // Strings are joined with the given separator, so an element containing that char reads
        // back as several elements.
        try { PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray)); }
        catch (Exception) { return false; }

        return true;
    }

    public static bool SetStringArray(string key, params string[] stringArray) {
        // Uses newline as the separator, the same one GetStringArray(key) splits on.
        if (!SetStringArray(key, "\n"[0], stringArray)) return false;
        return true;
    }

    public static string[] GetStringArray(string key, char separator) {
        if (PlayerPrefs.HasKey(key)) return PlayerPrefs.GetString(key).Split(separator);
        return new string[0];
    }

    public static string[] GetStringArray(string key) {
        if (PlayerPrefs.HasKey(key)) return PlayerPrefs.GetString(key).Split("\n"[0]);
        return new string[0];
    }

    /// <summary>
    /// Unlike the int and float default overloads, this splits directly instead of calling the
    /// non-default read, with the same result.
    /// </summary>
    public static string[] GetStringArray(string key, char separator,
                                          string defaultValue, int defaultSize) {
        if (PlayerPrefs.HasKey(key)) return PlayerPrefs.GetString(key).Split(separator);
        else {
            string[] stringArray = new string[defaultSize];
            for (int i = 0; i < defaultSize; i++) stringArray[i] = defaultValue;
            return stringArray;
        }
    }

    /// <summary>
    /// Reads newline-separated values, matching SetStringArray(key, params string[]).
    /// </summary>
    public static string[] GetStringArray(string key,
                                          string defaultValue, int defaultSize) {
        return GetStringArray(key, "\n"[0], defaultValue, defaultSize);
    }
}
