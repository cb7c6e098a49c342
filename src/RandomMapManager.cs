/*
 * Builds a tunnel's map from the chapter's MapPack: GenerateMap creates a root under the tunnel,
 * lays one to three copies of the main map 125 units apart, adds one random background and
 * foreground element to each copy, then sets the camera background colour.
 */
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
        // Indexes past the end use the last pack, e.g. with 5 packs, chapter 7 becomes 4.
        chapterIndex = (chapterIndex >= map.Length) ? map.Length - 1 : chapterIndex;
        var mapPack = map[chapterIndex];
        int length = 1;
        GameObject mapRoot = new GameObject(tunnel.name + "_map");
        mapRoot.transform.parent = tunnel;
        mapRoot.transform.localPosition = Vector3.zero;
        // Segment count example: 12 enemies give 1 copy, 13 to 23 give 2, 24 or more give 3.
        if (numberOfSpawnEnemy <= 12) length = 1;// gen 1 map
        else if (numberOfSpawnEnemy > 12 && numberOfSpawnEnemy < 24) length = 2;//gen 2 map
        else length = 3;//gen 3 map

        float offset = 0;
        for (int i = 0; i < length; ++i)
        {
            var nextMap = Instantiate(mapPack.mainMap, mapRoot.transform);
            // Sets world x, not local x, to the offset, keeping the copy's y and z.
            nextMap.position = new Vector3(offset, nextMap.position.y, nextMap.position.z);

            if (mapPack.rdElementsBg.Length > 0)
            {
                // The integer Random.Range excludes its upper bound, so any index is valid; the
                // element is parented under the copy's BackGround child.
                Instantiate(mapPack.rdElementsBg[UnityEngine.Random.Range(0, mapPack.rdElementsBg.Length)],
                            nextMap.Find("BackGround"));
            }

            if (mapPack.rdElementsFg.Length > 0)
            {
                Instantiate(mapPack.rdElementsFg[UnityEngine.Random.Range(0, mapPack.rdElementsFg.Length)],
                            nextMap.Find("ForeGround"));
            }

            offset += 125;
        }

        CameraFollower.SetBackgroundColor(mapPack.bgColor);
    }
}
