/*
 * Moves the player from the Movements input and, while only the inventory is open, reuses that
 * input to step a selector through four menu entries. ActionCode packs the inventory, shop and
 * inspection flags into the values 1, 2 and 4, and InventoryOpen and InspectManager read it too
 * when deciding how to handle their input. Trigger colliders set the shop flag and the name of the
 * object that InspectManager inspects. FixedUpdate moves the Rigidbody2D by the stored movement
 * vector.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerMovement : MonoBehaviour
{
    private Vector2 movement;
    private Vector2 selectorMovements;
    private Rigidbody2D playerRigidBody;
    private Animator animator;

    public SpriteRenderer playerSpriteState;
    public InventoryOpen inventoryOpen;
    public AnimationsManagement animationsManagement;
    public InspectManager inspectManager;
    public GameObject selectorCanva;

    private Vector2 selectorPosition;
    private string[] selectorActions;
    [SerializeField] private int selectorCurrentAction;
    [SerializeField] private float speed;
    [SerializeField] private float selectorMovementHeigh;
    [SerializeField] public bool inShop;

    void Awake()
    {
        playerRigidBody = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        selectorPosition = selectorCanva.transform.position;
        selectorActions = new string[] {"items", "equipments", "stats", "skills"};
        selectorCurrentAction = 0;
        inShop = false;
    }
    void Start()
    {
        speed = 4;
        selectorMovementHeigh = 118.2f;

    }

    void OnMovements(InputValue value)
    {
        if (ActionCode() == 0)
        {
            movement = value.Get<Vector2>();
            // X and Y are written only for nonzero input, so they keep the last direction when the
            // input returns to zero.
            if (movement.x != 0 || movement.y != 0)
            {
                animator.SetFloat("X", movement.x);
                animator.SetFloat("Y", movement.y);
                animator.SetBool("IsWalking", true);
            }
            else 
            {
                animator.SetBool("IsWalking", false);
            }
        }
        else if (ActionCode() == 1)
        {
            selectorMovements = value.Get<Vector2>();
            // Clears the stored vector and the walking animation, so the player does not set off
            // in an old direction once the inventory closes.
            StopWalking();
            selectorPosition = selectorCanva.transform.position;
            // Only exactly -1 or 1 moves the selector; any other value, such as 0 on release,
            // leaves it in place.
            if (selectorMovements.y == -1)
            {
                selectorCurrentAction++;

                if (selectorCurrentAction >= selectorActions.Length)
                {
                    selectorCurrentAction = 0;
                    // Going down past the last of four entries wraps to the first, moving the
                    // selector up 3 × 118.2 = 354.6 units.
                    selectorCanva.transform.position = new Vector2(selectorPosition.x, selectorPosition.y + selectorMovementHeigh * (selectorActions.Length - 1));
                }
                else
                {
                    selectorCanva.transform.position = new Vector2(selectorPosition.x, selectorPosition.y - selectorMovementHeigh);
                }
            }
            if (selectorMovements.y == 1)
            {
                selectorCurrentAction--;
                
                if (selectorCurrentAction < 0)
                {
                    selectorCurrentAction = selectorActions.Length - 1;
                    // Going up from the first entry wraps to the last, moving the selector down
                    // 354.6 units.
                    selectorCanva.transform.position = new Vector2(selectorPosition.x, selectorPosition.y - selectorMovementHeigh * (selectorActions.Length - 1));
                }
                else
                {
                    selectorCanva.transform.position = new Vector2(selectorPosition.x, selectorPosition.y + selectorMovementHeigh);
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Entry")
                {
                    // Movement input is ignored once inShop makes ActionCode nonzero, so the
                    // stored vector is cleared here.
                    animationsManagement.FadeIn();
                    inShop = true;
                    StopWalking();
                    if (collider.name == "ItemsEntry")
                    {
                        Debug.Log("ha yes, item shop");
                    }
                } 

        if (collider.tag == "Interaction")
        {
            Debug.Log("Interactable !");
            // The collider's name is the key InspectManager looks up in its dictionary of
            // interactables.
            inspectManager.interactObject = collider.name;
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == "Interaction")
        {
            // An inspection box that is already open can still be closed, because OnInspect
            // handles code 4 without checking interactObject.
            inspectManager.interactObject = "Nothing";
        }
    }

    public int ActionCode()
    {
        // Example: inventory open while inspecting gives 1 + 4 = 5, so checks for exactly 0, 1 or
        // 4 all fail.
        int codeReturned = 0;
            if (inventoryOpen.mainInventoryOpened)
            {
                codeReturned++;
            }
            if (inShop)
            {
                codeReturned += 2;
            }
            if (inspectManager.isInspecting)
            {
                codeReturned += 4;
            }
        return codeReturned;
    }

    public void StopWalking()
    {
        movement.x = 0;
        movement.y = 0;
        animator.SetBool("IsWalking", false);
    }

    void FixedUpdate()
    {
        // Only code 1, the inventory alone, skips the move; shops and inspections call StopWalking
        // when they begin, so the vector is already zero then.
        if (ActionCode() != 1)
        {
            playerRigidBody.MovePosition(playerRigidBody.position + speed * Time.fixedDeltaTime * movement);
        }
    }

    
}
