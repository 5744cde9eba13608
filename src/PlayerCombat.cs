/*
 * Turns four input buttons into three melee attacks and a block. Each attack triggers its
 * animation and damages, through their Damage component, colliders on enemyLayers within a circle
 * around its attack point. A coroutine then reopens input after a delay. Blocking lives in this
 * Animator's Def bool, which other fighters' attacks read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads attack and block buttons and applies hits to colliders on enemyLayers; Now_attack allows
/// one action at a time.
/// </summary>
public class PlayerCombat : MonoBehaviour
{

    [SerializeField] private string Att1_anim = "Attack 1";
    [SerializeField] private string Att2_anim = "Attack 2";
    [SerializeField] private string Att3_anim = "Attack 3";
    [SerializeField] private string Def_anim = "Def";

    [SerializeField] private Animator Animbody;

    /// <summary>
    /// Set by each action and cleared only by the Waitattack coroutines, so it gates all four
    /// buttons.
    /// </summary>
    private bool Now_attack;
    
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
    /// <summary>
    /// Runs in this order, so when two buttons go down in one frame only the lower-numbered attack
    /// fires, since it sets Now_attack first.
    /// </summary>
    void Update(){
        attack1();
        attack2();
        attack3();
        Defend();

    }
    private void attack1(){
        if(Input.GetButtonDown(button1) && !Now_attack){
            Animbody.SetTrigger(Att1_anim);
            Now_attack = true;
            // Targets must carry Animator, Damage and Player components, since the branches below
            // read them.
            Collider2D[]hitEnemies = Physics2D.OverlapCircleAll(attack1poin.position, attack1range, enemyLayers);
            foreach (Collider2D hitEnemy in hitEnemies){
                if(!hitEnemy.GetComponent<Animator>().GetBool("Def")){
                    hitEnemy.GetComponent<Damage>().takeDamage(30);
                }
                else if(hitEnemy.GetComponent<Player>().getfacingright() && hitEnemy.GetComponent<Transform>().position.x < GetComponent<Transform>().position.x){
                    hitEnemy.GetComponent<Damage>().takeDamage(5);
                }
                else if(!hitEnemy.GetComponent<Player>().getfacingright() && hitEnemy.GetComponent<Transform>().position.x > GetComponent<Transform>().position.x){
                    hitEnemy.GetComponent<Damage>().takeDamage(5);
                }
                else{
                    hitEnemy.GetComponent<Damage>().takeDamage(30);
                }
            }
            // Uses a 0.3 s recovery instead of the 0.5 s used by the other actions.
            StartCoroutine(Waitattack1());
        }
    }
    private void attack2(){
        if(Input.GetButtonDown(button2) && !Now_attack ){
            Animbody.SetTrigger(Att2_anim);
            Now_attack = true;
            //atque
            Collider2D[]hitEnemies = Physics2D.OverlapCircleAll(attack2poin.position, attack2range, enemyLayers);
            foreach (Collider2D hitEnemy in hitEnemies){
                if(!hitEnemy.GetComponent<Animator>().GetBool("Def")){
                    hitEnemy.GetComponent<Damage>().takeDamage(50);
                }
                else if(!hitEnemy.GetComponent<Player>().getfacingright() && hitEnemy.GetComponent<Transform>().position.x < GetComponent<Transform>().position.x){
                    hitEnemy.GetComponent<Damage>().takeDamage(50);
                }
                else if(hitEnemy.GetComponent<Player>().getfacingright() && hitEnemy.GetComponent<Transform>().position.x > GetComponent<Transform>().position.x){
                    hitEnemy.GetComponent<Damage>().takeDamage(50);
                }
            }
            StartCoroutine(Waitattack());
        }
    }
    private void attack3(){
        if(Input.GetButtonDown(button3) && !Now_attack ){
            Animbody.SetTrigger(Att3_anim);
            Now_attack = true;
            //atque

            Collider2D[]hitEnemies = Physics2D.OverlapCircleAll(attack3poin.position, attack3range, enemyLayers);
            foreach (Collider2D hitEnemy in hitEnemies){
                // Ignores blocking, dealing 10 to every target within the smaller 0.5 radius.
                hitEnemy.GetComponent<Damage>().takeDamage(10);
            }
            StartCoroutine(Waitattack());
        }
    }
    private void Defend(){
        if(Input.GetButtonDown(button4) && !Now_attack){
            // The block claims Now_attack on press and gives it back only through Waitattack after
            // the button is released.
            Now_attack = true;
            Animbody.SetBool(Def_anim, true);
        }
        // Checking Def means a release ends only a block that was started, so a stray release
        // starts no coroutine.
        if(Input.GetButtonUp(button4) && Animbody.GetBool(Def_anim)){
            Animbody.SetBool(Def_anim, false);
            StartCoroutine(Waitattack());
        }
    }
    IEnumerator Waitattack(){
        yield return new WaitForSeconds(0.5f);
        Now_attack = false;
    }
    IEnumerator Waitattack1(){
        yield return new WaitForSeconds(0.3f);
        Now_attack = false;
    }
    private void OnDrawGizmosSelected(){
        // Returns early while attack1poin is unassigned; the circles show each attack's reach in
        // the Scene view.
        if(attack1poin == null){
            return;
        }
        Gizmos.DrawWireSphere(attack1poin.position, attack1range);
        Gizmos.DrawWireSphere(attack2poin.position, attack2range);
        Gizmos.DrawWireSphere(attack3poin.position, attack3range);
    }
}
