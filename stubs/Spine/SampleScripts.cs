// Stand-in for the sample scripts shipped with the Spine runtime that the game derives from or calls
// (GameCharacter, SoundPalette, Thruster); written from the game's calls. There is no audio device
// here: a sound writes its name to the log.
using System.Collections.Generic;
using UnityEngine;

public class GameCharacter : MonoBehaviour
{
    /// <summary>Every registered character, so one can change collisions against all others.</summary>
    public static List<GameCharacter> All = new List<GameCharacter>();

    public void Register()
    {
        All.RemoveAll(c => c == null);
        if (!All.Contains(this)) All.Add(this);
    }

    public void Unregister() { All.Remove(this); }

    public virtual void IgnoreCollision(Collider2D collider, bool ignore) { }
}

public class SoundPalette : MonoBehaviour
{
    public static void PlaySound(string soundName, float volume, float pitch, Vector3 position)
    {
        Debug.Log("Sound: " + soundName);
    }
}

public class Thruster : MonoBehaviour
{
    /// <summary>Thrust target from 0 to 1; the effect eases toward it.</summary>
    public float goalThrust;
    public float thrust;

    void Update() { thrust = Mathf.MoveTowards(thrust, goalThrust, Time.deltaTime * 2f); }
}
