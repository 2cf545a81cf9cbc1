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
    }
}
