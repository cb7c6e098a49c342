/*
 * When a Player-tagged collider enters this trigger, pauses the player by setting its isPause
 * flag.
 */
using UnityEngine;
using MoreMountains.Tools;

public class StopPoint : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            if (!Singleton<FightManager>.Instance.player.isPause)
            {
                Singleton<FightManager>.Instance.player.isPause = true;
            }
        }
    }
}
