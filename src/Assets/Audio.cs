using UnityEngine;
using UnityEngine.Audio;

public class Audio : MonoBehaviour
{
    public AudioMixer AM;
    float pitchTiles = 1;
    float firstTime;
    float alphaTime;
    void Start()
    {
        
    }

    void Update()
    {
        firstTime += Time.deltaTime;
        if(firstTime > 30) {
            alphaTime += Time.deltaTime;
            if(alphaTime > 1) {
                pitchTiles += 0.005f;
                alphaTime = 0;
            }
               

            AM.SetFloat("ChangerPitch", pitchTiles);
        }
    }
}
