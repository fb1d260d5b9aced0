/*
 * Moves the player from raw axis input and drives the walk animator. Pressing E while touching a
 * plant or shop opens the minigame or shop panel, and the shop sells speed boosts for currency.
 * Input is read in Update and applied as physics movement in FixedUpdate.
 */
using TMPro;
using UnityEngine;

public class Player1Movement : MonoBehaviour
{
    //declaracion de variables
    public float speed = 1;
    public GameObject panelG1;
    public GameObject panelShop;
    Vector2 movement;
    Vector2 normMovement;
    public Animator anim;
    public Rigidbody2D rb;
    public GeneralVariables gv;
    public int bootsPrize = 2;
    public TextMeshProUGUI prize;
    public GameObject gameOver;
    void Start()
    {

    }

    void Update()
    {
        movement.x = Input.GetAxisRaw("Horizontal");
        movement.y = Input.GetAxisRaw("Vertical");

        // Zeroing input here also makes the animator see zero speed once lives run out.
        if(gv.lives <= 0)
        {
            movement.x = 0;
            movement.y = 0;
            gameOver.SetActive(true);
        }

        // Normalising keeps diagonal movement from being faster than straight movement.
        normMovement = movement.normalized;

        anim.SetFloat("Horizontal", movement.x);
        anim.SetFloat("Vertical", movement.y);
        anim.SetFloat("Speed", movement.sqrMagnitude);

        // The last direction is kept only while moving, so the idle animation faces the way the
        // player last went.
        if(movement.x != 0 || movement.y != 0)
        {
            anim.SetFloat("LastHorizontal", Input.GetAxisRaw("Horizontal"));
            anim.SetFloat("LastVertical", Input.GetAxisRaw("Vertical"));
        }


        UpdatePrice();

    }

    void FixedUpdate()
    {
        rb.MovePosition(rb.position + normMovement * speed * Time.fixedDeltaTime);
    }


    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Plant" && (Input.GetKey(KeyCode.E))) {
            panelG1.SetActive(true);
            Destroy(collision.gameObject);
        }

        if (collision.gameObject.tag == "Shop" && (Input.GetKey(KeyCode.E)))
        {
            panelShop.SetActive(true);
           
        }
        
       
    }

    public void BackBtn() {
        panelShop.SetActive(false);
    }

    public void SpeedUP()
    {
        

        // With a price of 2 and currency of 5, speed rises by 0.2, currency drops to 3 and the new
        // price is 3.
        if (bootsPrize <= gv.currency) {
            speed += 0.2f;
            gv.currency -= bootsPrize;
            bootsPrize++;
        }
    }

    void UpdatePrice() {
       prize.text = bootsPrize.ToString();
    }

 
}
