using System;
using UnityEngine;

/// <summary>
/// An on-screen control: ButtonDownMethod runs when it is pressed, and it reads as held until it
/// is released. The UI's pointer events call Down and Up.
/// </summary>
public class PlayerInputButton : MonoBehaviour
{
    public Action ButtonDownMethod;
    public Action ButtonUpMethod;
    public bool IsHeld { get; private set; }

    public void Down()
    {
        IsHeld = true;
        if (ButtonDownMethod != null)
        {
            ButtonDownMethod();
        }
    }

    public void Up()
    {
        IsHeld = false;
        if (ButtonUpMethod != null)
        {
            ButtonUpMethod();
        }
    }
}
