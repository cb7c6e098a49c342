using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.InventoryEngine
{
	/// <summary>
	/// The details panel beside a shop inventory; its buy button buys the selected item.
	/// </summary>
	public class InventoryDetails : MonoBehaviour
	{
		public Button buyBtn;
	}
}
