using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads attack and block buttons and applies hits to colliders on enemyLayers; Now_atacck allows
/// one action at a time.
/// </summary>
public class PlayerCombat : MonoBehaviour
{

    [SerializeField] private string Att1_anim = "Attack 1";
    [SerializeField] private string Att2_anim = "Attack 2";
    [SerializeField] private string Att3_anim = "Attack 3";
    [SerializeField] private string Def_anim = "Def";

    [SerializeField] private Animator Animbody;

    private bool Now_atacck;
    
    [SerializeField] private string button1;
    [SerializeField] private string button2;
    [SerializeField] private string button3;
    [SerializeField] private string button4;

    public Transform attack1poin;
    public Transform attack2poin;
    public Transform attack3poin;

    public float attack1range = 1.2f;
    public float attack2range = 1.2f;
    public float attack3range = 0.5f;

    public LayerMask enemyLayers;

    void Awake(){
        Animbody = GetComponent<Animator>();
    }
    void Update(){
        attack1();
        attack2();
        attack3();
        Deffend();

    }
    private void attack1(){
        if(Input.GetButtonDown(button1) && !Now_atacck){
            Animbody.SetTrigger(Att1_anim);
            Now_atacck = true;
            // Every collider hit must carry Animator, Damage and Player components, since all
            // three are read.
            Collider2D[]hitenemies = Physics2D.OverlapCircleAll(attack1poin.position, attack1range, enemyLayers);
            foreach (Collider2D hittenemie in hitenemies){
                // Unblocked attack 1 deals 30.
                if(!hittenemie.GetComponent<Animator>().GetBool("Def")){
                    hittenemie.GetComponent<Damage>().takeDamage(30);
                }
                else if(hittenemie.GetComponent<Player>().getfacingright() && hittenemie.GetComponent<Transform>().position.x < GetComponent<Transform>().position.x){
                    hittenemie.GetComponent<Damage>().takeDamage(5);
                }
                else if(!hittenemie.GetComponent<Player>().getfacingright() && hittenemie.GetComponent<Transform>().position.x > GetComponent<Transform>().position.x){
                    hittenemie.GetComponent<Damage>().takeDamage(5);
                }
                else{
                    hittenemie.GetComponent<Damage>().takeDamage(30);
                }
            }
            // Attack 1 recovers after 0.3 s, faster than the 0.5 s of the others.
            StartCoroutine(Waitattack2());
        }
    }
    private void attack2(){
        if(Input.GetButtonDown(button2) && !Now_atacck ){
            Animbody.SetTrigger(Att2_anim);
            Now_atacck = true;
            //atque
            Collider2D[]hitenemies = Physics2D.OverlapCircleAll(attack2poin.position, attack2range, enemyLayers);
            foreach (Collider2D hittenemie in hitenemies){
                // Unblocked attack 2 deals 50.
                if(!hittenemie.GetComponent<Animator>().GetBool("Def")){
                    hittenemie.GetComponent<Damage>().takeDamage(50);
                }
                else if(!hittenemie.GetComponent<Player>().getfacingright() && hittenemie.GetComponent<Transform>().position.x < GetComponent<Transform>().position.x){
                    hittenemie.GetComponent<Damage>().takeDamage(50);
                }
                else if(hittenemie.GetComponent<Player>().getfacingright() && hittenemie.GetComponent<Transform>().position.x > GetComponent<Transform>().position.x){
                    hittenemie.GetComponent<Damage>().takeDamage(50);
                }
            }
            StartCoroutine(Waitattack());
        }
    }
    private void attack3(){
        if(Input.GetButtonDown(button3) && !Now_atacck ){
            Animbody.SetTrigger(Att3_anim);
            Now_atacck = true;
            //atque

            Collider2D[]hitenemies = Physics2D.OverlapCircleAll(attack3poin.position, attack3range, enemyLayers);
            foreach (Collider2D hittenemie in hitenemies){
                hittenemie.GetComponent<Damage>().takeDamage(10);
            }
            StartCoroutine(Waitattack());
        }
    }
    private void Deffend(){
        // Blocking shares the action lock, so no attack starts while the button is held.
        if(Input.GetButtonDown(button4) && !Now_atacck){
            Now_atacck = true;
            // This bool is the "Def" flag attackers read on the target.
            Animbody.SetBool(Def_anim, true);
        }
        // Releasing unlocks actions only after the 0.5 s wait.
        if(Input.GetButtonUp(button4) && Animbody.GetBool(Def_anim)){
            Animbody.SetBool(Def_anim, false);
            StartCoroutine(Waitattack());
        }
    }
    IEnumerator Waitattack(){
        yield return new WaitForSeconds(0.5f);
        Now_atacck = false;
    }
    IEnumerator Waitattack2(){
        yield return new WaitForSeconds(0.3f);
        Now_atacck = false;
    }
    private void OnDrawGizmosSelected(){
        // Only attack1poin is checked, so all three points must be assigned for the gizmos to
        // draw.
        if(attack1poin == null){
            return;
        }
        Gizmos.DrawWireSphere(attack1poin.position, attack1range);
        Gizmos.DrawWireSphere(attack2poin.position, attack2range);
        Gizmos.DrawWireSphere(attack3poin.position, attack3range);
    }
}
