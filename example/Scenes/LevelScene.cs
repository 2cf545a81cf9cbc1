// Builds "Level1".."Level23". For now a battle scene holds only the singletons; the battle field
// (stage, kings, spawn points, water, fish) is another job's.
public static class LevelScene
{
    public static void Build(int level)
    {
        SceneKit.Singletons();
    }
}
