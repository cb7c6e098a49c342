/*
 * A Player subclass whose empty Awake override skips the base class's Awake setup.
 */
using MoreMountains.Tools;
using UnityEngine;

public class PlayerUI : Player
{
	protected override void Awake() { }
}
