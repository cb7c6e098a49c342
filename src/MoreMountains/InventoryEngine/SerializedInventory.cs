using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;

namespace MoreMountains.InventoryEngine
{
	/// <summary>
	/// This is mainly an internal class, that will contain all necessary
	/// to store an editable serializable inventory with a name and content
	/// </summary>
	[System.Serializable]
	public class SerializedInventory
	{
		/// the name of the inventory
		public string InventoryName="Inventory";
		/// the number of rows in the inventory grid
		public int NumberOfRows;
		/// the number of columns in the inventory grid, be careful with this : your display should be able to show every column
		public int NumberOfColumns;
		/// the type of the inventory
		public Inventory.InventoryTypes InventoryType;
		/// whether or not we should draw the inventory in the inspector			
		public bool DrawContentInInspector;
		/// the list of items in the inventory
		public string[] ContentType;
		/// the quantity for each item in the inventory
		public int[] ContentQuantity;
	}
}
