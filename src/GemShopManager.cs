using UnityEngine;

/// <summary>
/// The gem shop popup. Gems are bought through the in-app purchase package.
/// </summary>
public class GemShopManager : MonoBehaviour
{
    public static GemShopManager instance;
    public GameObject _shop;

    void Awake()
    {
        instance = this;
    }

    public void Open(GameObject shop)
    {
        shop.SetActive(true);
    }
}
