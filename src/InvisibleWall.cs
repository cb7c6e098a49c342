/*
 * Keeps a trigger wall following the player along x and knocks the player back on contact; the
 * last enabled wall is kept in a static field so SetPosition can move it.
 */
using UnityEngine;
using MoreMountains.Tools;

public class InvisibleWall : MonoBehaviour
{
    public static InvisibleWall instance;

    void OnEnable()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (Singleton<GameSettings>.Instance.player.isPause)
            return;
        var player = Singleton<GameSettings>.Instance.player.transform;
        Vector3 Pos = Vector3.zero;
        var minX = player.position.x - 10;
        // Range example: player at x 50 and camera max x 55 give a range of 40 to 44.
        var maxX = Mathf.Min(player.position.x + 10, CameraFollower.GetMaxX() - 11);
        Pos.x = Mathf.Clamp(transform.position.x, minX, maxX);
        // Only x is set, so y and z are reset to zero every frame.
        transform.position = Pos;
    }

    public static void SetPosition(Vector3 pos)
    {
        instance.transform.position = pos;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            int sign = 1;
            Singleton<GameSettings>.Instance.player.Hit(new Vector2(10, 5), 0, sign);
        }
    }
}
