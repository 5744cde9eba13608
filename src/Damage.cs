/*
 * Tracks a fighter's health, mirrors it onto a HealthBar, and plays hurt and death animations.
 * When health runs out it shuts down the fighter's movement, combat, physics and collision.
 * PlayerCombat calls takeDamage when a hit lands.
 */
using UnityEngine;

public class Damage : MonoBehaviour
{
    private int maxHealth = 1000;
    [SerializeField]
    int currentHealth;
    private string Hurt_anim = "Hurt";
    private string Died_anim = "Died";

    public HealthBar healthbar;

    Animator AnimBody;
    // Start is called before the first frame update
    void Start()
    {
        healthbar.setMaxhealth(maxHealth);
        AnimBody = GetComponent<Animator>();
        currentHealth = maxHealth;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void takeDamage(int damage)
    {
        currentHealth -= damage;
        hurt();
        healthbar.setHealth(currentHealth);
        // Zero counts as dead; with maxHealth 1000, twenty 50-point hits reach exactly 0 and call
        // Die.
        if (currentHealth <= 0)
        {
            Die();
        }
    }
    void hurt()
    {
        AnimBody.SetTrigger(Hurt_anim);
    }

    public void Die()
    {
        AnimBody.SetBool("Def", false);
        AnimBody.SetTrigger(Died_anim);
        GetComponent<Player>().enabled = false;
        GetComponent<PlayerCombat>().enabled = false;
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        // With the collider disabled, later OverlapCircleAll queries from PlayerCombat no longer
        // find this fighter.
        GetComponent<Collider2D>().enabled = false;
        this.enabled = false;
    }
    public int getHealth()
    {
        return currentHealth;
    }
}
