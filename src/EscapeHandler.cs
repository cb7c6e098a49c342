using System;
using UnityEngine;

/// <summary>
/// The back key: open panels subscribe their Close to EscapeHandling while they are open.
/// </summary>
public class EscapeHandler : MonoBehaviour
{
    public static EscapeHandler instance;
    public event Action EscapeHandling;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Called when the back key is pressed.
    /// </summary>
    public void Escape()
    {
        if (EscapeHandling != null)
        {
            EscapeHandling();
        }
    }
}
