/*
 * Once play has run over 30 seconds, raises an exposed mixer pitch by 0.005 roughly each second,
 * giving about 1.15 a minute later.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Audio : MonoBehaviour
{
    public AudioMixer AM;
    float pitch = 1;
    float elapsed;
    float stepTimer;
    void Start()
    {
        
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if(elapsed > 30) {
            stepTimer += Time.deltaTime;
            if(stepTimer > 1) {
                pitch += 0.005f;
                stepTimer = 0;
            }
               

            AM.SetFloat("ChangerPitch", pitch);
        }
    }
}
