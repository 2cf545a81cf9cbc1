/*
 * Tests the file helpers against real files under the persistent and streaming paths, and the
 * array, color, component and object helpers against GameObjects built in the test. FileManager
 * caches file existence and reads asset lists through enumerators, so the tests drive those
 * enumerators by hand and show when the cache is stale or refreshed. Reset runs before each test.
 */
using System.Collections.Generic;
using System.IO;
using TelriNex.Manager;
using TelriNex.Utility;
using UnityEngine;
using Xunit;

// Job 17: the library helpers.
public class LibraryTests
{
    public LibraryTests()
    {
        TestEnvironment.Reset();
    }

    /// <summary>
    /// Builds the path directly, so writing through it leaves FileManager's existence cache
    /// untouched.
    /// </summary>
    static string Persistent(string name)
    {
        return Path.Combine(Application.persistentDataPath, name);
    }

    [Fact]
    public void PersistentExistenceIsCachedUntilReset()
    {
        Assert.False(FileManager.PersistentDataFileExist("cached.txt"));
        File.WriteAllText(Persistent("cached.txt"), "x");
        // The false from the first query is cached, so the file written since stays invisible.
        Assert.False(FileManager.PersistentDataFileExist("cached.txt"));
        // GetFileWWWPath reads the same cache and returns null for a file it thinks is absent.
        Assert.Null(FileManager.GetFileWWWPath("cached.txt"));

        FileManager.ResetPersistentDataFileExist("cached.txt");

        Assert.True(FileManager.PersistentDataFileExist("cached.txt"));
        Assert.Equal("file://" + FileManager.PersistentFilePath("cached.txt"), FileManager.GetFileWWWPath("cached.txt"));
        // Deleting through FileManager also updates the cache, so no reset is needed afterwards.
        FileManager.DeletePersistentFile("cached.txt");
        Assert.False(FileManager.PersistentDataFileExist("cached.txt"));
    }

    [Fact]
    public void AssetListsMarkFilesAndClearTheirPersistentCopies()
    {
        Directory.CreateDirectory(Application.streamingAssetsPath);
        File.WriteAllLines(FileManager.StreamFilePath(FileManager.StreamAssetListFileName), new[] { "listed.json" });
        Directory.CreateDirectory(FileManager.ResourceFilePath(""));
        File.WriteAllLines(FileManager.ResourceFilePath(FileManager.ResourceAssetListFileName), new[] { "resource.json" });
        File.WriteAllText(Persistent("listed.json"), "{}");
        File.WriteAllText(Persistent("resource.json"), "{}");

        // The loaders are coroutine enumerators, and draining MoveNext runs them to the end
        // without a coroutine runner.
        System.Collections.IEnumerator routine = FileManager.LoadStreamAssetsListFile();
        while (routine.MoveNext())
        {
        }

        Assert.True(FileManager.StreamAssetFileExists("listed.json"));
        // Only persistent copies of files named in the stream list are removed, and resource.json
        // survives.
        FileManager.ClearPersistentDataInStream();
        Assert.False(File.Exists(Persistent("listed.json")));
        Assert.True(File.Exists(Persistent("resource.json")));

        routine = FileManager.LoadResourceAssetsListFile();
        while (routine.MoveNext())
        {
        }
        Assert.True(FileManager.ResourceAssetFileExist("resource.json"));
        FileManager.ClearPersistentDataInResources();
        Assert.False(File.Exists(Persistent("resource.json")));
    }

    [Fact]
    public void EmptyPersistentDataRemovesFilesAndFolders()
    {
        Directory.CreateDirectory(Persistent("UpdateFiles/deep"));
        File.WriteAllText(Persistent("UpdateFiles/deep/a.txt"), "a");
        File.WriteAllText(Persistent("b.txt"), "b");

        FileManager.EmptyPersistentData();

        // Nested folders go as well as top-level files, leaving the persistent root empty.
        Assert.Empty(Directory.GetFileSystemEntries(Application.persistentDataPath));
    }

    [Fact]
    public void ArrayHelpersSplitCutAndJoin()
    {
        int[] array = { 1, 2, 3, 4, 5 };

        // Lengths 2 and 2 take {1,2} and {3,4}, 4 takes only the {5} that is left, and 9 finds
        // nothing, so no empty part is added.
        List<int[]> parts = array.SplitByLength(2, 2, 4, 9);
        Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3, 4 }, new[] { 5 } }, parts);

        int[] head = ArrayEx.CutHeadByLength(ref array, 2);
        Assert.Equal(new[] { 1, 2 }, head);
        Assert.Equal(new[] { 3, 4, 5 }, array);
        // Asking for 9 of the 3 remaining items returns all of them and leaves the array empty.
        Assert.Equal(new[] { 3, 4, 5 }, ArrayEx.CutHeadByLength(ref array, 9));
        Assert.Empty(array);

        // System.Linq is not imported, so this Concat is the ArrayEx extension, which returns an
        // array.
        int[] joined = new[] { 1, 2 }.Concat(new[] { 3 });
        Assert.Equal(new[] { 1, 2, 3 }, joined);
        // SubArray takes a start index and a length: from index 1, two items.
        Assert.Equal(new[] { 2, 3 }, joined.SubArray(1, 2));
        Assert.True(ArrayEx.Contains(joined, 3));
        Assert.False(ArrayEx.Contains(joined, 4));
    }

    [Fact]
    public void ColorsConvertToAndFromHex()
    {
        // Color2String writes lower-case #rrggbb with no alpha, and 128/255 gives 80.
        Assert.Equal("#ff8000", new Color(1f, 128 / 255f, 0f).Color2String());
        Color parsed = "#ff8000".String2Color();
        Assert.Equal((1f, 128 / 255f, 0f, 1f), (parsed.r, parsed.g, parsed.b, parsed.a));

        Assert.Equal("F0C8B6FF", ColorConstant.ColorToHex(ColorConstant.type_0));
        // HexToColor reads RRGGBBAA, so 80 gives 128/255 for red and 40 gives 64/255 for alpha,
        // compared to four decimal places.
        Color half = ColorConstant.HexToColor("80000040");
        Assert.Equal(128 / 255f, half.r, 4);
        Assert.Equal(64 / 255f, half.a, 4);
    }

    [Fact]
    public void ComponentHelpersAddOnceAndSearchAncestors()
    {
        GameObject root = new GameObject("root");
        root.AddComponent<BoxCollider>();
        GameObject middle = new GameObject("middle");
        middle.transform.SetParent(root.transform);
        GameObject leaf = new GameObject("leaf");
        leaf.transform.SetParent(middle.transform);
        leaf.AddComponent<BoxCollider>();

        Assert.Same(leaf.GetComponent<BoxCollider>(), leaf.GetOrCreateComponent<BoxCollider>());
        Assert.Single(leaf.GetComponents<BoxCollider>());
        // Middle has no collider yet, so one is added here, which the next ancestor search then
        // finds.
        Assert.NotNull(middle.GetOrCreateComponent(typeof(BoxCollider)));
        // The search starts at the parent: the leaf's own collider is skipped and middle's is
        // returned.
        Assert.Same(middle.GetComponent<BoxCollider>(), leaf.GetComponentFromAncestor<BoxCollider>());
        Assert.Same(root.GetComponent<BoxCollider>(), middle.GetComponentFromAncestor<BoxCollider>());
        Assert.Null(leaf.GetComponentFromAncestor<Rigidbody>());
    }

    [Fact]
    public void ObjectUtilityFindsInOrderAndSetsSubtrees()
    {
        GameObject root = new GameObject("Root");
        GameObject a = new GameObject("A");
        a.transform.SetParent(root.transform);
        GameObject deep = new GameObject("Target");
        deep.transform.SetParent(a.transform);
        GameObject shallow = new GameObject("Target");
        shallow.transform.SetParent(root.transform);
        GameObject hidden = new GameObject("Hidden");
        hidden.SetActive(false);

        // The Target under A is returned rather than root's direct child, so the search goes
        // depth-first through earlier children.
        Assert.Same(deep.transform, ObjectUtility.FindObjectInChild(root.transform, "Target"));
        Assert.Same(a, ObjectUtility.FindObject("Root", "A"));
        // Inactive objects are not found.
        Assert.Null(ObjectUtility.FindObject("Hidden"));
        Assert.Same(a.transform, ObjectUtility.FindComponent<Transform>("Root", "A"));
        Assert.Equal("A", new List<string> { "B", "A" }.FirstEx(s => s == "A"));
        // FirstEx gives null on no match instead of throwing.
        Assert.Null(new List<string> { "B" }.FirstEx(s => s == "A"));

        List<GameObject> changed = new List<GameObject>();
        // A and its subtree are excluded, so only root and shallow change, and they are listed in
        // visit order.
        ObjectUtility.SetStatic(root, true, changed, a);
        Assert.Equal(new[] { root, shallow }, changed);
        Assert.False(deep.isStatic);

        ObjectUtility.SetLayer(root, 5);
        // SetLayer reaches the whole subtree, deep children included.
        Assert.Equal(5, deep.layer);
    }
}
