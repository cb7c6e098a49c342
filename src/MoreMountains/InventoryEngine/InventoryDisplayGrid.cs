using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.InventoryEngine
{
    /// <summary>
    /// An empty bit of script to be used as a way to count the number of things in a grid, should we want there to be more than GridHorizontalSize
    /// Not used right now
    /// </summary>
    public class InventoryDisplayGrid : MonoBehaviour
    {

    }
}
