/*
 * Tracks how many of three enemy types remain in the current wave, shows those counts and the wave
 * number in UI text, and spawns enemy prefabs loaded from Resources. Other scripts decrement waves
 * and call UpdateEnemies. When every count reaches zero, Update grows levels, starts the next wave
 * and spawns again.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class EnemiesScript : MonoBehaviour
{
    /// <summary>
    /// Remaining enemies per type in the wave now in play. It is refilled from levels at each new
    /// wave.
    /// </summary>
    public int[] waves = {2, 0 , 0};

    public TextMeshProUGUI wavetext;
    public TextMeshProUGUI waveenemies;
    int[] levels = {2, 0 , 0 };
    public GameObject Enemy1;
    public List<GameObject> ai;
    public GameObject[] spawn;
    int indexAI;
    int indexSpawn;
    public static Action OnWaveChanged;
    int Wave;

    void Start() {
        Wave = 1;
      
        UpdateEnemies();
        foreach (var prefab in Resources.LoadAll<GameObject>("ai/"))
        {
           
                ai.Add(prefab);  
        }

        SpawnEnemies();
        
    }
    bool zeros;
    void Update() {
        for (int i = 0; i < waves.Length; i++)
        {
            if (waves[i] == 0)
                zeros = true;
            else
            {
                zeros = false;
                break;
            }
        }
        if (zeros)
        {
            levels[0]++;
            // Starting from levels {2,0,0}, the end of wave 1 gives {3,1,0}, wave 2 gives {4,1,1},
            // and wave 3 gives {6,1,1} because index 0 comes round again.
            levels[Wave % levels.Length]++;
            Wave++;
            OnWaveChanged?.Invoke();
            for (int i = 0; i < levels.Length; i++) { waves[i] = levels[i]; }
            UpdateEnemies();
            SpawnEnemies();
        }
        zeros = false;

        if (Input.GetKeyDown(KeyCode.X) && waves[1] > 0) {
            waves[1]--; 
            UpdateEnemies();
        }
        if (Input.GetKeyDown(KeyCode.C) && waves[2] > 0) { 
            waves[2]--;
            UpdateEnemies();
        }

    }

    void OnEnable()
    {
        OnWaveChanged += UpdateWave;
    }

    void OnDisable()
    {
        OnWaveChanged -= UpdateWave;
    }

    void UpdateWave()
    {
        wavetext.text = "WAVE " + Wave.ToString();
    }

  public void UpdateEnemies()
  {

        waveenemies.text = "ENEMY 1:\t" + waves[0].ToString() + "\nENEMY 2:\t" + waves[1].ToString() + "\nENEMY 3:\t" + waves[2].ToString();
        
    }


    void SpawnEnemies()
    {
        // Only levels[0] prefabs are spawned, each a random pick placed at a random spawn point.
        // The other two counts fall only through the X and C keys.
        for (int i = 0; i < levels[0]; i++)
        {
             indexAI = UnityEngine.Random.Range(0, ai.Count);
             indexSpawn = UnityEngine.Random.Range(0, spawn.Length);

            Instantiate(ai[indexAI], spawn[indexSpawn].transform.position, spawn[indexSpawn].transform.rotation);
        }
    }
   
}
