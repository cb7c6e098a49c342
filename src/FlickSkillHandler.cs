/*
 * Turns touch gestures on this object into player actions. A flick turns the player according to
 * the sign of its horizontal screen direction, a press starts a jump and a release ends it.
 * Handlers are attached in OnEnable and detached in OnDisable. The static instance points to the
 * most recently enabled handler, while the player is fetched from FightManager in Start.
 */
using UnityEngine;
using TouchScript.Gestures;
using MoreMountains.Tools;

public class FlickSkillHandler : MonoBehaviour
{
    protected Player player;
    private PressGesture pressGesture;
    private ReleaseGesture releaseGesture;

    public static FlickSkillHandler instance;

    public TouchScript.Gestures.FlickGesture gesture { get; protected set; }
    
    public TouchScript.Gestures.TapGesture tapGesture { get; protected set; }


    void Start()
    {
        player = Singleton<FightManager>.Instance.player;
    }

    private void OnEnable()
    {
        instance = this;
        gesture = GetComponent<FlickGesture>();
        gesture.Flicked += FlickHandler;
        tapGesture = GetComponent<TapGesture>();
        pressGesture = GetComponent<PressGesture>();
        pressGesture.Pressed += PressHandler;
        releaseGesture = GetComponent<ReleaseGesture>();
        releaseGesture.Released += ReleasedHandler;
    }

    private void OnDisable()
    {
        gesture.Flicked -= FlickHandler;
        pressGesture.Pressed -= PressHandler;
        releaseGesture.Released -= ReleasedHandler;
    }

    private void FlickHandler(object sender, System.EventArgs e)
    {
        // A horizontal component of exactly 0 counts as a left flick.
        if(gesture.ScreenFlickVector.x > 0){
            player.DoLookRight();
        }
        else{
            player.DoLookLeft();
        }
    }
    
    private void PressHandler(object sender, System.EventArgs e)
    {
        player.DoJump();
    }
    private void ReleasedHandler(object sender, System.EventArgs e)
    {
        player.DoneJump();
    }
}
