using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;

/// <summary>
/// The fight: the player, the difficulty of the run, the shared enemy HP bar, and the tunnels
/// with their enemies. The chapter and map come from SessionManager.StartMapOrder, ten maps a
/// chapter.
/// </summary>
public class FightManager : Singleton<FightManager>
{
    public Player player;
    public Slider EnemyHealthBar;
    public RandomMapManager mapManager;
    public Enemy[] enemyPrefabs;
    public Transform endPoint;
    public float overallPoint = 10f;
    public int enemiesPerTunnel = 6;
    public int startSpawnOffset = 20;
    public float playerStartX = 2f;
    public const float MapLength = 125f;

    private int tunnelIndex;
    private int mapOrder = 1;
    private int chapterIndex;
    private float startTime;
    private int xpPerEnemy, fpPerEnemy;
    private Transform tunnel;

    void Start()
    {
        startTime = Time.time;
        if (mapManager == null)
        {
            return;
        }
        mapOrder = Mathf.Max(1, Singleton<SessionManager>.Instance.StartMapOrder);
        chapterIndex = (mapOrder - 1) / 10;
        overallPoint = overallPoint * (1 + 0.5f * (mapOrder - 1));
        EnterNextTunnel();
    }

    /// <summary>
    /// A player stopped at a stop point goes on once the enemies around are beaten.
    /// </summary>
    void Update()
    {
        if (player.isPause && GetComponentsInChildren<Enemy>().Length == 0)
        {
            player.isPause = false;
        }
    }

    /// <summary>
    /// Replaces the tunnel with the next one: a new map, the camera and wall set to its stretch,
    /// the player at its start and its enemies spread along it. Each tunnel has two more enemies
    /// than the last; the map's food is shared among them.
    /// </summary>
    public void EnterNextTunnel()
    {
        if (tunnel != null)
        {
            Destroy(tunnel.gameObject);
        }
        foreach (Enemy enemy in GetComponentsInChildren<Enemy>())
        {
            Destroy(enemy.gameObject);
        }
        tunnelIndex++;
        tunnel = new GameObject("Tunnel_" + tunnelIndex).transform;
        int numberOfEnemies = enemiesPerTunnel + 2 * (tunnelIndex - 1);
        mapManager.GenerateMap(tunnel, numberOfEnemies, startSpawnOffset, chapterIndex);

        int segments = numberOfEnemies <= 12 ? 1 : (numberOfEnemies < 24 ? 2 : 3);
        float length = segments * MapLength;
        CameraFollower.SetMaxX(length - 10);
        InvisibleWall.SetPosition(Vector3.zero);
        player.transform.position = new Vector3(playerStartX, player.transform.position.y, 0);
        if (endPoint != null)
        {
            endPoint.position = new Vector3(length - 22, endPoint.position.y, 0);
        }

        fpPerEnemy = Mathf.Max(1, MissionManager.instance.GetFMap(mapOrder) / numberOfEnemies);
        xpPerEnemy = Mathf.RoundToInt(overallPoint);
        float spacing = (length - 30 - startSpawnOffset) / numberOfEnemies;
        for (int i = 0; i < numberOfEnemies; i++)
        {
            Enemy prefab = enemyPrefabs[Random.Range(0, enemyPrefabs.Length)];
            SpawnEnemy(prefab, new Vector3(startSpawnOffset + i * spacing, 0, 0), Quaternion.identity);
        }
    }

    /// <summary>
    /// Every enemy comes through here: it is set up for this run, or its Hp could not be read.
    /// </summary>
    public void SpawnEnemy(Enemy prefab, Vector3 position, Quaternion rotation)
    {
        Enemy enemy = Instantiate(prefab, transform);
        enemy.transform.position = position;
        enemy.transform.rotation = rotation;
        enemy.SetUpEnemy(overallPoint, xpPerEnemy, fpPerEnemy);
    }

    public float GetElapsedTime()
    {
        return Time.time - startTime;
    }
}
