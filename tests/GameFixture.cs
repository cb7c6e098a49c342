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

    /// <summary>
    /// A poison cloud prefab: spray, then an explosion that deals its damage.
    /// </summary>
    protected static BoomPoision Cloud()
    {
        BoomPoision boom = null;
        Host.Build(() =>
        {
            var go = new GameObject("PoisonCloud", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoomPoision));
            boom = go.GetComponent<BoomPoision>();
            boom.spraySmoke = new GameObject("Spray");
            boom.spraySmoke.transform.SetParent(go.transform);
            boom.explodeObj = new GameObject("Explosion", typeof(ParticleDmg));
            boom.explodeObj.transform.SetParent(go.transform);
            Host.Prefab(go);
        });
        return boom;
    }

    public void Dispose()
    {
        Host.Reset();
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }
}
