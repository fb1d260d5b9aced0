/*
 * Swaps this object's RawImage texture: ChangeActivation shows spriteL and Return shows spriteL2.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeafChange : MonoBehaviour
{
    public Texture spriteL;
    public Texture spriteL2;


    public void ChangeActivation()
    {
        this.GetComponent<RawImage>().texture = spriteL;
    }

    public void Return()
    {
        this.GetComponent<RawImage>().texture = spriteL2;
    }
    
}
