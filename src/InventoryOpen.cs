/*
 * Toggles the inventory panel from the Menus input. Closing is always allowed, but opening needs
 * PlayerMovement.ActionCode() to be 0, meaning no inventory, shop or inspection is active. Other
 * scripts read mainInventoryOpened to know whether the inventory is showing.
 */
using UnityEngine;

public class InventoryOpen : MonoBehaviour
{
    public GameObject Panel;
    public bool mainInventoryOpened;

    public PlayerMovement playerMovement;
    public AnimationsManagement animationsManagement;
    public InspectManager inspectManager;

    void Awake()
    {
        Panel.SetActive(false);
    }

    void OpenInventory()
    {
        if (!mainInventoryOpened)
        {
            Panel.SetActive(true);
            mainInventoryOpened = true;
        }
    }

     void CloseInventory()
    {
        if (mainInventoryOpened)
        {
            Panel.SetActive(false);
            mainInventoryOpened = false;
        }
    }

    void OnMenus ()
    {
        if (mainInventoryOpened)
        {
            CloseInventory();
        }
        else if (!mainInventoryOpened && playerMovement.ActionCode() == 0)
        {
            OpenInventory();
        }
    }

    void Start()
    {
        mainInventoryOpened = false;
    }
}
