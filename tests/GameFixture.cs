using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each test starts from a clean engine and an empty data folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir;

    protected GameTest()
    {
        dataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        Debug.Echo = false;
        Host.Reset();
        UnityEngine.Random.InitState(3);
        Scenes.Register();
    }

    /// <summary>
    /// The fight scene's prefab of an enemy kind.
    /// </summary>
    protected static T Prefab<T>() where T : MeleeEnemy
    {
        return MoreMountains.Tools.Singleton<FightManager>.Instance.enemyPrefabs.OfType<T>().Single();
    }

    protected static T Spawn<T>(float x) where T : MeleeEnemy
    {
        var fight = MoreMountains.Tools.Singleton<FightManager>.Instance;
        fight.SpawnEnemy(Prefab<T>(), new Vector3(x, 0, 0), Quaternion.identity);
        return fight.GetComponentsInChildren<T>().Last();
    }

    public void Dispose()
    {
        Host.Reset();
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }
}
