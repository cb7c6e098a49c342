/*
 * Persistent singleton holding a loading-screen background sprite and a starting map order.
 */
using MoreMountains.Tools;
using UnityEngine;

public class SessionManager : PersistentSingleton<SessionManager>
{

    public Sprite loadingMapBg { get; set; }
    public int StartMapOrder { get; set; }
}
