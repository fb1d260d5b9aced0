/*
 * Ages a plant by one life point per second from 60 and switches animator bools as life falls
 * through bands. At the end it removes the plant, taking an enemy off the wave count and a life
 * off the player. The game manager's EnemiesScript and GeneralVariables are found by the GM tag at
 * start.
 */
using UnityEngine;

public class LifePlant : MonoBehaviour
{
    public int currentHealth;
    public int maxHealth = 3;
    public int life = 60;

    float DynamicSecond = 1;
    public int state;
    float timer;
  
    public Animator ani;
    public EnemiesScript es;
    public GeneralVariables gv;
    void Start()
    {
        timer = DynamicSecond;
        es = GameObject.FindGameObjectWithTag("GM").GetComponent<EnemiesScript>();
        gv = GameObject.FindGameObjectWithTag("GM").GetComponent<GeneralVariables>();
    }

    void Update()
    {
       
        timer -= Time.deltaTime;

  
        if (timer <= 0f)
        {
            // State 4 is reached only after life hit 0 and timer was set to 5, so this runs five
            // seconds after the final animation starts.
            if(state == 4)  {
                es.waves[0]--;
                es.UpdateEnemies();
                gv.lives--;
                Destroy(gameObject);
            } 

            life--;
            timer = DynamicSecond;


        }
        // From 60 down to 41 no band matches, so state keeps its default and the animator is left
        // as it is.
        if(life <= 40 && life > 30) {
            state = 1;

            Debug.Log("entro aqui xd");
            ani.SetBool("isPlant1", false);
            ani.SetBool("isPlant2", true);
            ani.SetBool("isPlant3", false);
            ani.SetBool("isPlant4", false);
            ani.SetBool("isPlant5", false);
        } else if(life <= 30 && life > 20) {
            state = 2;
            ani.SetBool("isPlant1", false);
            ani.SetBool("isPlant2", false);
            ani.SetBool("isPlant3", true);
            ani.SetBool("isPlant4", false);
            ani.SetBool("isPlant5", false);
        } else if(life <= 20 && life > 0){
            state = 3;
            ani.SetBool("isPlant1", false);
            ani.SetBool("isPlant2", false);
            ani.SetBool("isPlant3", false);
            ani.SetBool("isPlant4", true);
            ani.SetBool("isPlant5", false);
        }else if(life == 0) {
            state = 4;
            ani.SetBool("isPlant1", false);
            ani.SetBool("isPlant2", false);
            ani.SetBool("isPlant3", false);
            ani.SetBool("isPlant4", false);
            ani.SetBool("isPlant5", true);
            // Dropping life to -1 keeps this branch from running again while the five second wait
            // plays out.
            timer = 5;
            life--;
        }
    }

    public void TakeDamage(int amount)
    {
        currentHealth -= amount;

        if (currentHealth <= 0)
        {
          
            Destroy(gameObject);
        }
    }
}
