// Stand-in for the TouchScript input package (not the real package): there is no touch device here.
// Gesture components carry the events the game subscribes; the host raises them with Flick, Tap,
// Press and Release, as a finger would.
using System;
using UnityEngine;

namespace TouchScript.Gestures
{
    public abstract class Gesture : MonoBehaviour { }

    public class FlickGesture : Gesture
    {
        public event EventHandler<EventArgs> Flicked;
        public Vector2 ScreenFlickVector { get; private set; }

        public void Flick(Vector2 screenVector)
        {
            ScreenFlickVector = screenVector;
            if (Flicked != null) Flicked(this, EventArgs.Empty);
        }
    }

    public class TapGesture : Gesture
    {
        public event EventHandler<EventArgs> Tapped;
        public void Tap() { if (Tapped != null) Tapped(this, EventArgs.Empty); }
    }

    public class PressGesture : Gesture
    {
        public event EventHandler<EventArgs> Pressed;
        public void Press() { if (Pressed != null) Pressed(this, EventArgs.Empty); }
    }

    public class ReleaseGesture : Gesture
    {
        public event EventHandler<EventArgs> Released;
        public void Release() { if (Released != null) Released(this, EventArgs.Empty); }
    }
}
