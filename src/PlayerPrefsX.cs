/*
 * Keeps int arrays in PlayerPrefs as one comma-separated string. GetIntArray returns the saved
 * array, or defaultSize copies of defaultValue when the key was never saved.
 */
using UnityEngine;

public static class PlayerPrefsX
{
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            int[] defaults = new int[defaultSize];
            for (int i = 0; i < defaultSize; i++)
            {
                defaults[i] = defaultValue;
            }
            return defaults;
        }
        string saved = PlayerPrefs.GetString(key);
        if (saved.Length == 0)
        {
            return new int[0];
        }
        string[] parts = saved.Split(',');
        int[] values = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            values[i] = int.Parse(parts[i]);
        }
        return values;
    }

    public static void SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, string.Join(",", values));
    }
}
