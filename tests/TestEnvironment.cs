using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Points the save folders at a temporary folder before any script reads them, and gives each
/// test an empty save folder and a fresh engine.
/// </summary>
public static class TestEnvironment
{
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "program-tests-" + Environment.ProcessId);

    [ModuleInitializer]
    internal static void PointSaveFolderAtTemp()
    {
        Environment.SetEnvironmentVariable("PROGRAM_DATA_PATH", Root);
    }

    public static void Reset()
    {
        EngineLoop.Reset(1);
        if (Directory.Exists(Root))
        {
            Directory.Delete(Root, true);
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        PlayerPrefs.DeleteAll();
        Home.userData = null;
        Home.newPenguin = Home.newHat = Home.newFurniture = false;
        GameController.Reset();
    }

    /// <summary>
    /// Writes a save as the scripts do and starts the game in a scene, as the start does.
    /// </summary>
    public static Host Start(string scene, UserData save = null)
    {
        if (save != null)
        {
            UserDataManager.CreateUserData();
            UserDataManager.SaveUserData(save);
        }
        Host host = new Host();
        host.Start(scene, 1);
        return host;
    }

    public static UserData NewSave(int currentLevel, params int[] stars)
    {
        UserData save = new UserData();
        save.Init();
        save.currentLevel = currentLevel;
        for (int i = 0; i < stars.Length; i++)
        {
            save.starsData[i] = stars[i];
        }
        return save;
    }

    public static bool Active(string path)
    {
        GameObject go = Host.Find(path, true);
        Assert.NotNull(go);
        return go.activeInHierarchy;
    }

    public static string Text(string path)
    {
        return Host.Find(path, true).GetComponent<UnityEngine.UI.Text>().text;
    }
}
