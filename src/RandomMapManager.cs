using UnityEngine;

public class RandomMapManager : MonoBehaviour
{
    [System.Serializable]
    public class MapPack
    {
        public Transform mainMap;
        public Transform[] rdElementsBg;
        public Transform[] rdElementsFg;
        public Color bgColor;
    }

    public MapPack[] map;

    // Use this for initialization
    void Start()
    {

    }

    public void GenerateMap(Transform tunnel, int numberOfSpawnEnemy, int startSpawnOffset, int chapterIndex)
    {
        // Chapters past the last pack reuse the last one; with an empty map array the index
        // becomes -1 and the lookup throws.
        chapterIndex = (chapterIndex >= map.Length) ? map.Length - 1 : chapterIndex;
        var _map = map[chapterIndex];
        int length = 1;
        GameObject mp = new GameObject(tunnel.name + "_map");
        mp.transform.parent = tunnel;
        mp.transform.localPosition = Vector3.zero;
        // Enemy count picks the number of map segments: up to 12 gives 1, 13 to 23 gives 2, 24 or
        // more gives 3.
        if (numberOfSpawnEnemy <= 12) length = 1;// gen 1 map
        else if (numberOfSpawnEnemy > 12 && numberOfSpawnEnemy < 24) length = 2;//gen 2 map
        else length = 3;//gen 3 map

        float offset = 0;
        for (int i = 0; i < length; ++i)
        {
            var nextMap = Instantiate(_map.mainMap, mp.transform);
            // Only x is set, so each segment keeps the prefab's y and z; segments sit 125 units
            // apart, e.g. 0, 125, 250 for three.
            nextMap.position = new Vector3(offset, nextMap.position.y, nextMap.position.z);

            if (_map.rdElementsBg.Length > 0)
            {
                // Each segment gets one random scenery piece per layer, parented under its child
                // named "BackGround" or "ForeGround".
                Instantiate(_map.rdElementsBg[UnityEngine.Random.Range(0, _map.rdElementsBg.Length)],
                            nextMap.Find("BackGround"));
            }

            if (_map.rdElementsFg.Length > 0)
            {
                Instantiate(_map.rdElementsFg[UnityEngine.Random.Range(0, _map.rdElementsFg.Length)],
                            nextMap.Find("ForeGround"));
            }

            offset += 125;
        }

        CameraFollower.SetBackGroundCorlor(_map.bgColor);
    }
}
