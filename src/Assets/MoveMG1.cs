/*
 * Runs a leaf-cutting minigame: a UI scissor image slides right and wraps to the left edge, and
 * Space cuts whichever of three leaves its trigger overlaps. Overlap flags come from the 2D
 * trigger callbacks, and each press starts a one second cooldown. Each cut leaf swaps texture and
 * hides after 1.5 seconds. Once all three are cut, currency is paid and one first-type enemy is
 * taken off the wave. The leaves and panel are then reset after a delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MoveMG1 : MonoBehaviour
{
    public float HorizontalSpeed = 1f;
    public float MaxHorizontalPosition = 200f;
    public float MinHorizontalPosition = -200;
    public Texture spriteA;
    public Texture spriteB;

    bool isReading1 = false;
    bool isReading2 = false;
    bool isReading3 = false;
    /// <summary>
    /// Cleared during the one second cooldown. It also gates the overlap flags in OnTriggerStay2D,
    /// so they freeze while it is false.
    /// </summary>
    bool canPress = true;
    bool cut1, cut2, cut3;
    /// <summary>
    /// Counts every accepted Space press, including ones that hit no leaf.
    /// </summary>
    int presses = 0;
    public GameObject panel;


    public RawImage leaf1;
    public RawImage leaf2;
    public RawImage leaf3;
    public GeneralVariables gv;
    public EnemiesScript es;
    int counter = 0;


    private RectTransform rectTransform;
    void Awake()
    {

    }

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        Vector2 anchoredPosition = rectTransform.anchoredPosition;
        anchoredPosition.x += HorizontalSpeed * Time.deltaTime;

        if (anchoredPosition.x > MaxHorizontalPosition)
        {
            anchoredPosition.x = MinHorizontalPosition;
            canPress = true;

        }

        rectTransform.anchoredPosition = anchoredPosition;

        if (Input.GetKeyDown(KeyCode.Space) && canPress)
        {
            StartCoroutine(ScissorCd());
            presses++;
            // One press can cut more than one leaf if several overlap flags are true. The cut
            // flags stop a leaf being counted twice.
            if (isReading1 && !cut1)
            {

                leaf1.gameObject.GetComponent<LeafChange>().ChangeActivation();
                cut1 = true;
                counter++;

                StartCoroutine(DisableLeaf1());
            }
            if (isReading2 && !cut2)
            {
                leaf2.gameObject.GetComponent<LeafChange>().ChangeActivation();
                cut2 = true;
                counter++;

                StartCoroutine(DisableLeaf2());
            }
            if (isReading3 && !cut3)
            {

                leaf3.gameObject.GetComponent<LeafChange>().ChangeActivation();
                cut3 = true;
                counter++;

                StartCoroutine(DisableLeaf3());
            }
        }

        // Exactly three presses means no press missed and pays 5, while any extra presses pay 1.
        // Counter and presses are cleared here so the reward fires once per round.
        if(counter == 3) {

            if (presses == 3)
            {
                gv.currency += 5;

            }
            else
            {
                gv.currency += 1;
            }

            StartCoroutine(Bye());
            counter = 0;
            presses = 0;
            es.waves[0]--;
            es.UpdateEnemies();
        }

    }

    void OnTriggerStay2D(Collider2D collision)
    {
        // Flags are set only while pressing is allowed. OnTriggerExit2D clears them when the
        // scissor leaves that leaf.
        if (collision.gameObject.tag == "Leaf" && canPress)
        {
            isReading1 = true;



        }
        if (collision.gameObject.tag == "Leaf2" && canPress)
        {
            isReading2 = true;



        }
        if (collision.gameObject.tag == "Leaf3" && canPress)
        {
            isReading3 = true;

        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {

        if (collision.gameObject.tag == "Leaf")
        {
            isReading1 = false;


        }
        if (collision.gameObject.tag == "Leaf2")
        {
            isReading2 = false;


        }
        if (collision.gameObject.tag == "Leaf3")
        {
            isReading3 = false;

        }
    }

    IEnumerator ScissorCd()
    {
        this.GetComponent<RawImage>().texture = spriteA;
        canPress = false;
        yield return new WaitForSeconds(1f);
        this.GetComponent<RawImage>().texture = spriteB;
        canPress = true;

    }

    IEnumerator DisableLeaf1() {
        yield return new WaitForSeconds(1.5f);
        leaf1.gameObject.SetActive(false); 
    }
    IEnumerator DisableLeaf2()
    {
        yield return new WaitForSeconds(1.5f);
        leaf2.gameObject.SetActive(false);
    }
    IEnumerator DisableLeaf3()
    {
        yield return new WaitForSeconds(1.5f);
        leaf3.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits 1.1 seconds, then reactivates the leaves, restores their textures, clears the cut
    /// flags and hides the minigame panel.
    /// </summary>
    IEnumerator Bye()
    {
        yield return new WaitForSeconds(1.1f);
        leaf1.gameObject.SetActive(true);
        leaf2.gameObject.SetActive(true);
        leaf3.gameObject.SetActive(true);
        leaf1.gameObject.GetComponent<LeafChange>().Return();
        leaf2.gameObject.GetComponent<LeafChange>().Return();
        leaf3.gameObject.GetComponent<LeafChange>().Return();
        cut1 = cut2 = cut3 = false;







        panel.SetActive(false);

    }
}
