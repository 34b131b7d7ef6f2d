/*
 * Writes an object graph into a JSON stream on the calling thread, then a low-priority background
 * thread turns it into UTF-8 text and stores it in a file under a key. Save and Load share one
 * lock, and a global sequence number stops an older save from overwriting a newer one for the same
 * key.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;

public class PlayerPrefsSerializer
{
    public class SavingJob
    {
        private JsonStream _memoryStream;
        private string _key;
        private long _sequence;

        public SavingJob(string key, JsonStream memoryStream)
        {
            _memoryStream = memoryStream;
            _key = key;
            // Each job takes a unique, increasing number on the calling thread, so write order
            // follows the order of Save calls rather than thread scheduling.
            _sequence = Interlocked.Increment(ref _saveSequence);
        }

	    public void SaveInTheThread()
        {
            lock (FileWriteLock)
            {
                long written;
                // Example: jobs 5 and 6 target one key; if 6 takes the lock first, 5 then finds 6
                // > 5 and returns without overwriting the newer data.
                if (LastWrittenSequence.TryGetValue(_key, out written) && written > _sequence)
                    return;
                LastWrittenSequence[_key] = _sequence;

                StringSerializerStorage storage = new StringSerializerStorage();
                storage.Save(_memoryStream);

                string saveString = storage.ToString();

                SavingModule.SaveToFile(_key, saveString);
            }
        }
    }

    static readonly object FileWriteLock = new object();
    static long _saveSequence;
    static readonly Dictionary<string, long> LastWrittenSequence = new Dictionary<string, long>();

    public static void Save(string prefKey, IUFSerializable serializableObject)
    {
        JsonStream memoryStream = new JsonStream();

        memoryStream.UseReferences = true;
        memoryStream.DeepSerialize = true;
        memoryStream.TypeResolver = GameManager.ActiveSceneManager;
        memoryStream.DependencyContainer = GameManager.Container;

        // The object is written here on the caller's thread, so only text conversion and file
        // output run in the background.
        serializableObject.Write(memoryStream);


        SavingModule.PersistentDataPath = Application.persistentDataPath;
        Debug.Log("BEGIN");
        SavingJob job = new SavingJob(prefKey, memoryStream);
        Thread thread = new Thread(job.SaveInTheThread);
        thread.Priority = System.Threading.ThreadPriority.Lowest;
        thread.Start();
    }

    public static void Load(string prefKey, IUFSerializable master)
    {
        // Taking the write lock makes a load wait for any save in progress.
        lock (FileWriteLock)
        {
            SavingModule.PersistentDataPath = Application.persistentDataPath;
            string saveString = SavingModule.LoadFromFile(prefKey);

            if (saveString == string.Empty)
                return;

            JsonStream memoryStream = new JsonStream();
            memoryStream.UseReferences = true;
            memoryStream.DeepSerialize = true;
            memoryStream.TypeResolver = GameManager.ActiveSceneManager;
            memoryStream.DependencyContainer = GameManager.Container;

            memoryStream.Load(Encoding.UTF8.GetBytes(saveString));
            master.Read(memoryStream);
        }
    }
}
