/*
 * Drives a 2D fighter from input. Each frame it sets horizontal velocity from the horizontal axis,
 * mirrors the object toward the movement direction and updates the walk animation. A jump press is
 * latched in Update and applied as an impulse in FixedUpdate, only while grounded. A collision
 * restores the grounded flag and, for Ground-tagged objects, clears the jump animation.
 * PlayerCombat reads getfacingright to judge whether a block faces the attacker.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    //Variables Stats
    private bool facingRight = true;
    [SerializeField] private float speed = 11f;
    [SerializeField] private float jumpingPower = 35f;

    //Botones
    [SerializeField] private string movex = "Horizontal";
    [SerializeField] private string movey = "Vertical";


    //Detecta animacion
    private string Walk_anim = "Walk";
    private string Jump_anim = "Jump";

    //Detecta colliders
    private string GROUND_TAG = "Ground";

      //Variables 
    private float moveInput;
    private bool isGrounded = true;

    //Variables Movimiento
    [SerializeField] private Rigidbody2D Rbody;
    [SerializeField] private SpriteRenderer Sbody;
    [SerializeField] private Transform Tbody;
    [SerializeField] private Animator Animbody;


    //checar salt
    private bool justJumped;

    //Check de lados
    public bool getfacingright()
    {
        return facingRight;
    }
    
    //Setea
    private void Awake()
    {

        Rbody = GetComponent<Rigidbody2D>();
        Sbody = GetComponent<SpriteRenderer>();
        Tbody = GetComponent<Transform>();
        Animbody = GetComponent<Animator>();
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        player_walk();
        flip();

        if (Input.GetButtonDown(movey))
        {
            // Latched rather than acted on here, because button-down lasts one frame and
            // FixedUpdate may not run in that frame.
            justJumped = true;
        }
    }
    private void FixedUpdate()
    {
        if (justJumped == true && isGrounded == true)
        {
            // Cleared before the impulse so further presses cannot jump again until a collision
            // sets it back.
            isGrounded = false;
            Animbody.SetBool(Jump_anim, true);   
            jump();
        }
        // Dropped even when not grounded, so a press in mid-air is not kept until landing.
        justJumped = false;
     }

    //Movimientos
    private void player_walk()
    {
        moveInput = Input.GetAxisRaw(movex);
        // For keys GetAxisRaw yields -1, 0 or 1, so speed 11 gives a velocity of -11, 0 or 11
        // units per second; vertical velocity is kept so gravity and jumps still act.
        Rbody.velocity = new Vector2(moveInput * speed, Rbody.velocity.y);
    }
    private void flip()
    {
        if (moveInput < 0f && facingRight == true)
        {
            turnAround();
        }
        else if (moveInput > 0f && facingRight == false)
        {
            turnAround();
        }
        if (moveInput != 0)
        {
            Animbody.SetBool(Walk_anim, true);
        }
        else
        {
            Animbody.SetBool(Walk_anim, false);
        }
    }
    private void turnAround()
    {
        Vector3 scale = Tbody.localScale;
        // Negating the x scale mirrors the object together with its children.
        scale.x *= -1;
        Tbody.localScale = scale;
        facingRight = !facingRight;
    }
    private void jump()
    {
        Rbody.AddForce(new Vector2(0f, jumpingPower), ForceMode2D.Impulse);
    }
    //Se detecta los colliders para cambiar entre animaciones
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag(GROUND_TAG))
        {
            Animbody.SetBool(Jump_anim, false);
        }
        // Set on any collision, not only on Ground-tagged ones.
        isGrounded = true;
    }
}
