/*
 * Saves and loads the game state and platform items as binary files in the app's persistent data
 * folder, with planet configurations stored as JSON inside the GameState. Both Save overloads
 * write the same file under one lock. The loaders find their file through FindSaveFolder, which
 * may try other Android folders, and they deserialize through GameTypesBinder. Most failures are
 * logged and turned into null or empty results. JsonHelper lets Unity's JsonUtility handle the
 * planet configs as a top-level array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Newtonsoft.Json;

public static class PersistancePays
{
    private const string INTERNAL_DATA_PATH = "/data/data/com.miridex.diggerj/files";
    private const string EXTERNAL_DATA_PATH = "/mnt/sdcard/Android/data/com.miridex.diggerj/files";

    /// <summary>
    /// Keeps the two Save overloads from writing savedGames.gd at the same time; the load methods
    /// don't take it.
    /// </summary>
    static object locker = new System.Object();

    public static void Save(GameState game)
    {
        lock (locker)
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            FileStream gameStream = null;

            try
            {
                // File.Create truncates any existing save, so a failed serialization can leave a
                // short or empty file; Load treats a zero-length file as no save.
                gameStream = File.Create(Application.persistentDataPath + "/savedGames.gd");
                binaryFormatter.Serialize(gameStream, game);
            }
            catch (Exception ex)
            {
                // On failure the stream is closed without flushing and no exception reaches the
                // caller.
                UnityEngine.Debug.Log("saveGame exception " + ex);
                gameStream?.Close();
                return;
            }

            if (gameStream != null)
            {
                gameStream.Flush();
                gameStream.Close();

            }
        }

    }

    public static void Save(GameState game, List<PlanetInfo> planetConfigs)
    {
        lock (locker)
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            FileStream gameStream = null;

            try
            {
                gameStream = File.Create(Application.persistentDataPath + "/savedGames.gd");

                // The configs are encoded into the GameState before it is serialized, so they are
                // saved in the same file; a failed encoding stores an empty string.
                game.planetConfigJSON = EncodePlanetConfigs(planetConfigs);
                binaryFormatter.Serialize(gameStream, game);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.Log("saveGame exception " + ex);
                gameStream?.Close();
                return;
            }

            if (gameStream != null)
            {
                gameStream.Flush();
                gameStream.Close();

            }
        }
    }

    public static GameState Load()
    {
        // FindSaveFolder returns a folder, possibly one without the file, hence the File.Exists
        // check.
        string path = FindSaveFolder("savedGames.gd");

        if (File.Exists(path + "/savedGames.gd"))
        {
            try
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new GameTypesBinder() };

                using FileStream gameStream = File.Open(path + "/savedGames.gd", FileMode.Open);
                if (gameStream.Length.Equals(0))
                {
                    return null;
                }
                GameState gameState = (GameState)binaryFormatter.Deserialize(gameStream);
                gameStream.Close();

                Debug.Log("loaded from " + path);

                return gameState;
            }
            catch (Exception ex)
            {
                // Any failure, including a type rejected by GameTypesBinder, is logged and falls
                // through to the final return null.
                Debug.Log("loadGame exception " + ex);
            }
        }
        else
        {
            Debug.Log("savedGames not found.");
            return null;
        }

        return null;
    }

    public static string EncodePlanetConfigs(List<PlanetInfo> configs)
    {
        string JSON = string.Empty;
        try
        {
            JSON = JsonHelper.ToJson(configs.ToArray());
        } catch (Exception e)
        {
            Debug.LogError("PLANET CONFIG CANNOT ENCODE : " + e);
        }
        Debug.Log("JSON    " + JSON);

        return JSON;
    }

    public static List<PlanetInfo> DecodePlanetConfigs(string planetsConfigJSON)
    {
        Debug.Log("JSON string for Decode :: " + planetsConfigJSON);
        // Returned as is when decoding throws, so callers always get a list, possibly empty.
        List<PlanetInfo> configs = new List<PlanetInfo>();

        try
        {
            configs = JsonHelper.FromJson<PlanetInfo>(planetsConfigJSON).ToList();
        } catch (Exception e)
        {
            Debug.LogError("CANNOT Decode PlanetConfigs  : " + e);
        }

        return configs;
    }



    public static void SavePlatformUtils(PlatformUtilItems items)
    {
        // Unlike Save, this takes no lock. File.Create sits outside the try, so an error opening
        // the file reaches the caller; a SerializationException is swallowed and the file is still
        // closed.
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        //In Unity you only have write access to persistentDataPath and temporaryCachePath.
        FileStream file = File.Create(Application.persistentDataPath + "/platformItems.gd");
        try
        {
            binaryFormatter.Serialize(file, items);
            file.Flush();
        }
        catch (SerializationException)
        {
        }
        finally
        {
            file.Close();
        }

    }

    public static PlatformUtilItems LoadPlatformUtils()
    {
        string path = FindSaveFolder("platformItems.gd");
        if (File.Exists(path + "/platformItems.gd"))
        {
            // Only SerializationException is caught, which covers a type rejected by the binder
            // and yields null. An error opening the file, or another exception type, reaches the
            // caller.
            BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new GameTypesBinder() };
            //In Unity you only have write access to persistentDataPath and temporaryCachePath.
            FileStream file = File.Open(path + "/platformItems.gd", FileMode.Open);

            PlatformUtilItems items = null;

            try
            {
                items = (PlatformUtilItems)binaryFormatter.Deserialize(file);
            }
            catch (SerializationException ex)
            {
                Debug.LogError("Exception loading: " + ex.Message);
            }
            finally
            {
                file.Close();
            }
            return items;

        }
        else
        {
            return null;
        }
    }


    private static string FindSaveFolder(string filename)
    {

        Debug.Log("Checking Load: " + Application.persistentDataPath + " for " + filename);

        // Used when the file exists here; otherwise the Android lookups below may replace it.
        string path = Application.persistentDataPath; //test path for android
        if (!File.Exists(path + "/" + filename))
        {
            Debug.Log("Doing Special Check for Android");

            //Custom code only for Android
            try
            {
                // Asks the current activity for getFilesDir() through JNI and takes its absolute
                // path. If any call throws, path keeps its last assigned value.
                IntPtr contextClass = AndroidJNI.FindClass("android/content/ContextWrapper");
                IntPtr getFilesDir = AndroidJNIHelper.GetMethodID(contextClass, "getFilesDir", "()Ljava/io/File;");

                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        IntPtr fileObject = AndroidJNI.CallObjectMethod(jo.GetRawObject(), getFilesDir, new jvalue[0]);
                        IntPtr fileClass = AndroidJNI.FindClass("java/io/File");

                        IntPtr getPath = AndroidJNIHelper.GetMethodID(fileClass, "getAbsolutePath", "()Ljava/lang/String;");
                        path = AndroidJNI.CallStringMethod(fileObject, getPath, new jvalue[0]);
                        if (path != null)
                        {
                            Debug.Log("Got internal path: " + path);
                        }
                        else
                        {
                            Debug.Log("Using fallback path");
                            //Couldn't find paths for some reason - test path given usual formatting
                            path = "/data/data/com.examplestudio.milkywayminer/files";

                        }
                    }
                }

                // The external folder is used only when the file is missing from the internal one
                // and present there; otherwise the internal path is returned even without the
                // file.
                if (!File.Exists(path + "/" + filename))
                {
                    if (File.Exists(EXTERNAL_DATA_PATH + "/" + filename))
                    {
                        Debug.Log("The external /mnt/sdcard/Android/data/com.miridex.diggerj/files worked!");
                        path = EXTERNAL_DATA_PATH;
                    }
                }


            }
            catch (Exception ex)
            {
                Debug.Log(ex.ToString());
                //error gettin path, must just be unity generic path
            }

        }

        return path;
    }

    /// <summary>
    /// A save may come from shared external storage that any app can write, so a load builds only
    /// the game's own types.
    /// </summary>
    private sealed class GameTypesBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Assembly game = typeof(GameState).Assembly;
            // A type resolves only when the stream's assembly simple name equals the GameState
            // assembly's name, and then only by lookup inside that assembly. Any type from another
            // assembly throws SerializationException.
            Type type = new AssemblyName(assemblyName).Name == game.GetName().Name ? game.GetType(typeName) : null;
            if (type == null)
            {
                throw new SerializationException("Not a game type: " + typeName);
            }
            return type;
        }
    }
}

/**
 * Provides Unity JSON serialization for top level arrays, as Unity 
 * can only do this for Arrays nested in a wrapper object.
 */
public static class JsonHelper
{
    /// <summary>
    /// Expects an object holding an "Items" array, the shape ToJson writes.
    /// </summary>
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }

    [Serializable]
    private class Wrapper<T>
    {
        /// <summary>
        /// The field name is the JSON key for the array, so renaming it stops previously saved
        /// planet JSON from reading back.
        /// </summary>
        public T[] Items;
    }
}
