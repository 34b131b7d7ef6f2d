using System;
using System.Text;
using System.IO;
using UnityEngine;

#if UNITY_IOS || UNITY_ANDROID
#else
using System.Security.Policy;
#endif

/*!
Module, that because of the limited PlayerPrefs array, provides a class for saving large amounts of data.

Why should I use SavingModule instead of PlayerPrefs?
-------------------
- `SavingModule` writes directly into a file, so you can save as much info as you need.
  There is no need to manually parse and make the hack into 1024 arrays.
*/

/*!
  \ingroup Filesystem
  \brief Save huge data sets using SavingModule.

  PlayerPrefs class allows you to save and load simple data, and even provides array support, but it has a
  limit for 1024. As an option to this problem, SavingModule was developed. It works pretty much like PlayerPrefs,
  except it doesn't have a size limit, because it interacts directly with the files.

  \sa GlobalCreateDirectory
 */
public class SavingModule
{
    public static string PersistentDataPath;

    /*! Globally initializes directory for the save manager.
        Note that you need to call this method in a first initialization script,
        which gets called once per application lifetime. */
    public static void GlobalCreateDirectory(string persistentDataPath)
    {
        PersistentDataPath = persistentDataPath;
        string directory = PersistentDataPath + "/s/";
        CreateDirectory(directory, directory + "dummy.x");
    }

    public static void SaveToFile(string name, string value)
    {
        File.WriteAllText(GetFilePath(name), value, Encoding.UTF8);
    }
    public static string LoadFromFile(string name)
    {
        return File.ReadAllText(GetFilePath(name), Encoding.UTF8);
    }

	private static string GetFilePath(string name)
	{
		string directory = PersistentDataPath + "/s/";
		string path = directory + name + ".g";

        CreateDirectory(directory, path);
        Debug.Log("File request:" + path);

		return path;
	}

    private static void CreateDirectory(string directory, string path)
    {
        if (!Directory.Exists(directory))
        {
            DirectoryInfo dir = Directory.CreateDirectory(directory);

            if (!dir.Exists)
                throw new Exception("SavingModule: Failed creating directory: "  + directory);
            Debug.Log("Created directory:" + directory);
        }
        if (!File.Exists(path))
        {
            FileStream fileStream = File.Create(path);
            fileStream.Close();

            if (!File.Exists(path))
                throw new Exception("SavingModule: Failed creating file: " + directory);
        }
    }
}
