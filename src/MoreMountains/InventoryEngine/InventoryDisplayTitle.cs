/*
 * An empty subclass of Unity's UI Text, adding no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.InventoryEngine
{
    public class InventoryDisplayTitle : Text
    {

    }
}
