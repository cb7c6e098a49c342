using System;
using System.IO;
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

    public void Dispose()
    {
        Host.Reset();
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }
}
