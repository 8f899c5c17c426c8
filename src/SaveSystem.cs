/*
 * Every getter and setter goes through Data, which loads lazily and loads again whenever
 * persistentDataPath changes, dropping in-memory values not yet written. Values live only as ints
 * or strings. Load hooks SaveToDisk to quitting, removing it first so repeated loads leave a
 * single handler.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's saved values: kept in memory, read on first use from save.json in
/// persistentDataPath, written by SaveToDisk and when the application quits.
/// </summary>
public static class SaveSystem
{
    private static Dictionary<string, object> data;
    private static string loadedFrom;

    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.json"); }
    }

    private static Dictionary<string, object> Data
    {
        get
        {
            // A new persistentDataPath means the cached values belong to another folder, so they
            // are read again from there.
            if (data == null || loadedFrom != Application.persistentDataPath)
            {
                Load();
            }
            return data;
        }
    }

    private static void Load()
    {
        data = new Dictionary<string, object>();
        loadedFrom = Application.persistentDataPath;
        if (File.Exists(FilePath))
        {
            JsonData json = JsonMapper.ToObject(File.ReadAllText(FilePath));
            foreach (string key in json.Keys)
            {
                // Ints stay ints and every other value takes the string cast, so the file is
                // expected to hold only ints and strings.
                if (json[key].IsInt)
                    data[key] = (int)json[key];
                else
                    data[key] = (string)json[key];
            }
        }

        Application.quitting -= SaveToDisk;
        Application.quitting += SaveToDisk;
    }

    public static void SaveToDisk()
    {
        // If nothing was ever loaded there is nothing to write, so the file on disk is left as it
        // is.
        if (data == null) return;
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonMapper.ToJson(data));
    }

    public static bool HasKey(string key)
    {
        return Data.ContainsKey(key);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        object value;
        // A value of the wrong type counts as missing: a key set by SetString read with GetInt
        // gives defaultValue.
        return Data.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        // The change is kept in memory only until SaveToDisk runs or the application quits.
        Data[key] = value;
    }

    public static string GetString(string key, string defaultValue = "")
    {
        object value;
        return Data.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
    }

    public static void SetString(string key, string value)
    {
        Data[key] = value;
    }
}
