/*
 * Resolves file locations across the persistent data folder, StreamingAssets and Resources, and
 * deletes persistent files. Existence checks are cached per name in static tables. GetFileWWWPath
 * prefers a persistent copy over a StreamingAssets one and caches the resulting URL or null. The
 * list-file coroutines preload the StreamingAssets and Resources caches from one name per line.
 * Deletions must clear the matching cache entries, as DeletePersistentFile and EmptyPersistentData
 * do through the reset methods; otherwise later lookups return stale answers.
 */
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
// 所有文件路径请使用本类，如果通过 Application.persistentDataPath 存取文件请使用与本类同平级的类

namespace TelriNex.Manager
{

    public class FileManager
    {

        #region filename and path
        public const string StreamAssetListFileName = "assetlist.txt";
        public const string ResourceAssetListFileName = "assetlist.txt";

        public static string PersistentFilePath(string name)
        {
            // Application.persistentDataPath is read once and kept in a static field for later
            // calls.
            if (persistentDataPath == null)
            {
                persistentDataPath = Application.persistentDataPath;
            }
			Debug.LogError (persistentDataPath);
            return persistentDataPath + "/" + name;
        }

        public static string PersistentFileWWWPath(string name)
        {
            return "file://" + PersistentFilePath(name);
        }
    
        public static string StreamFilePath(string name)
        {
            return Application.streamingAssetsPath + "/" + name;
        }

        public static string ResourceFilePath(string name)
        {
            return Application.dataPath + "/Resources/" + name;
        }

        public static string StreamFileWWWPath(string name)
        {
            string filePath = StreamFilePath(name);
            if (!filePath.StartsWith("jar"))
            {
                filePath = "file://" + filePath;
            }
            return filePath;
        }

        #endregion

        #region file state
        public static void ResetPersistentFileCache()
        {
            // Only the persistent-side caches are cleared; StreamingAssets and Resources entries
            // are kept.
            persistentAssetExistsCache.Clear();
            filePathCache.Clear();
        }

        public static bool FileExists(string name)
        {
            // True if the name is in StreamingAssets or in the persistent folder; Resources is not
            // checked.
            return StreamAssetFileExists(name) ||
                PersistentDataFileExist(name);
        }

        public static bool StreamAssetFileExists(string name)
        {
            // Entries come either from earlier checks or from LoadStreamAssetsListFile, which
            // marks each listed name true.
            if (streamAssetExistsCache.ContainsKey(name))
            {
                return (bool)streamAssetExistsCache[name];
            }
            string filePath = StreamFilePath(name);
            // The cached result is File.Exists on the unmodified path; the rewritten path below
            // only feeds the log line.
            bool exists = File.Exists(filePath);
            // debug
            if (filePath.Contains("://"))
            {
                filePath = filePath.Replace("jar:file://", string.Empty);
            }
            Debug.Log(filePath + "********************************* " + File.Exists(filePath));
            streamAssetExistsCache[name] = exists;
            return exists;
        }

        public static bool ResourceAssetFileExist(string name)
        {
            if (resourceAssetExistsCache.ContainsKey(name))
            {
                return (bool)resourceAssetExistsCache[name];
            }
            string filePath = ResourceFilePath(name);
            bool exists = File.Exists(filePath);
            resourceAssetExistsCache[name] = exists;
            return exists;
        }

        public static bool PersistentDataFileExist(string name)
        {
            if (persistentAssetExistsCache.ContainsKey(name))
            {
                return (bool)persistentAssetExistsCache[name];
            }
            string filePath = PersistentFilePath(name);
            bool exists = File.Exists(filePath);
            persistentAssetExistsCache[name] = exists;
            return exists;
        }

        public static void ResetPersistentDataFileExist(string name)
        {
            persistentAssetExistsCache.Remove(name);
            filePathCache.Remove(name);
        }

        public static string GetFileWWWPath(string name)
        {
            // Hashtable allows null values, so a name found nowhere is cached as null and keeps
            // returning null until ResetPersistentDataFileExist or ResetPersistentFileCache
            // removes it.
            if (filePathCache.Contains(name))
            {
                return filePathCache[name] as string;
            }
            string filePath = null;
            // A persistent copy wins, so a file written to the persistent folder takes the place
            // of the bundled StreamingAssets version.
            if (PersistentDataFileExist(name))
            {
                filePath = PersistentFileWWWPath(name);
                filePathCache[name] = filePath;
                return filePath;
            }
            if (StreamAssetFileExists(name))
            {
                filePath = StreamFileWWWPath(name);
                filePathCache[name] = filePath;
                return filePath;
            }
            filePathCache[name] = null;
            return null;
        }

        #endregion

        /// <summary>
        /// Per-name caches: filePathCache holds WWW URLs or null, and the other three hold
        /// existence flags.
        /// </summary>
        private static Hashtable filePathCache = new Hashtable();
        private static Hashtable persistentAssetExistsCache = new Hashtable();
        private static Hashtable streamAssetExistsCache = new Hashtable();
        private static Hashtable resourceAssetExistsCache = new Hashtable();

        #region assets list

        // 加载 StreamingAssets 目录下的 StreamAssetListFileName 中的文件列表
        public static IEnumerator LoadStreamAssetsListFile()
        {
            string path = StreamFileWWWPath(StreamAssetListFileName);
            WWW www = new WWW(path);
            yield return www;
            // On a failed load the previous cache is kept.
            if (www.error != null && !string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("error while loading stream asset list file : " + www.error);
                www.Dispose();
                yield break;
            }
            MemoryStream ms = new MemoryStream(www.bytes);
            StreamReader sr = new StreamReader(ms, System.Text.Encoding.UTF8);
            // The cache is cleared only after a successful load, and each line then becomes a key
            // marked true; names not in the list still fall back to File.Exists in
            // StreamAssetFileExists.
            streamAssetExistsCache.Clear();
            while (!sr.EndOfStream)
            {
                string line = sr.ReadLine();
                streamAssetExistsCache[line] = true;
            }
            sr.Close();
            ms.Close();
            www.Dispose();
        }

        // 加载 Resource 目录下的 ResourceAssetListFileName 中的文件列表
        public static IEnumerator LoadResourceAssetsListFile()
        {
			// Resources.Load takes paths without an extension, so assetlist.txt is loaded as
			// assetlist.
			TextAsset textAsset = Resources.Load<TextAsset>(Path.ChangeExtension(ResourceAssetListFileName, null));
            if (textAsset == null)
            {
                Debug.LogError("error while loading resource asset list file : " + ResourceAssetListFileName);
                yield break;
            }
            MemoryStream ms = new MemoryStream(textAsset.bytes);
            StreamReader sr = new StreamReader(ms, System.Text.Encoding.UTF8);
            resourceAssetExistsCache.Clear();
            while (!sr.EndOfStream)
            {
                string line = sr.ReadLine();
                resourceAssetExistsCache[line] = true;
            }
            sr.Close();
            ms.Close();
        }

        #endregion

        /// <summary>
        /// Filled lazily by PersistentFilePath.
        /// </summary>
        private static string persistentDataPath = null;

        #region Clear Persistent Data

        public static void EmptyPersistentData()
        {
            string strFolder = Application.persistentDataPath;
            
            //清空文件 
            string[] strFileArray = Directory.GetFiles(strFolder, "*", SearchOption.AllDirectories);
            // Files under every subfolder are deleted first, and the folders after them.
            foreach (string strFile in strFileArray)
            {
                File.Delete(strFile);
            }
            
            //清空文件夹 
            string[] strChildFolder = Directory.GetDirectories(strFolder, "*", SearchOption.AllDirectories);
            foreach (string folder in strChildFolder)
            {
                // A folder may already be gone because a parent earlier in the list was deleted
                // recursively, so each one is checked before deleting.
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
            // Without this reset, the caches would still report the deleted files as present.
            ResetPersistentFileCache();
        }

        public static void ClearPersistentDataInStream()
        {
            // Deletes the persistent copy of each name in the StreamingAssets list, so later
            // lookups fall back to the bundled file; the loop only changes the persistent caches,
            // not the table being enumerated.
            foreach (string file in streamAssetExistsCache.Keys)
            {
                if ((bool)streamAssetExistsCache[file])
                {
                    DeletePersistentFile(file);
                }
            }
        }

        public static void ClearPersistentDataInResources()
        {
            foreach (string file in resourceAssetExistsCache.Keys)
            {
                if ((bool)resourceAssetExistsCache[file])
                {
                    DeletePersistentFile(file);
                }
            }
        }


        public static void DeletePersistentFile(string file)
        {
            // Uses Application.persistentDataPath directly, then drops the name's cached flag and
            // URL so the next lookup checks the disk again.
            if (File.Exists(Application.persistentDataPath + "/" + file))
            {
                File.Delete(Application.persistentDataPath + "/" + file);
            }
            ResetPersistentDataFileExist(file);
        }

        public static void ClearUpdateFiles()
        {
            // Removes the UpdateFiles folder and its contents recursively; the caches are not
            // reset here.
            string path = Application.persistentDataPath + "/UpdateFiles";
            if (Directory.Exists(path)) 
            {
                Directory.Delete(path, true);
            }
        }
        #endregion
    }
}
