/*
 * When a Player-tagged collider enters this trigger while the player isn't paused, fades the
 * screen and advances to the next tunnel.
 */
using UnityEngine;
using MoreMountains.Tools;


public class EndPoint : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            if (!Singleton<FightManager>.Instance.player.isPause)
            {
                Singleton<GameSettings>.Instance.FadeIn();
                Singleton<FightManager>.Instance.EnterNextTunnel();
            }
        }
    }
}
