/*
 * Slides a scissor UI image right and wraps it to the left edge. On Space it swaps the image's
 * texture for a one second cooldown, with no leaf or reward logic.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SecondSci : MonoBehaviour
{
    public float HorizontalSpeed = 1f;
    public float MaxHorizontalPosition = 200f;
    public float MinHorizontalPosition = -200;
    public Texture spriteA;
    public Texture spriteB;
    bool canPress = true;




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

        // Wrapping does not reset canPress here; only the coroutine does.
        if (anchoredPosition.x > MaxHorizontalPosition)
        {
            anchoredPosition.x = MinHorizontalPosition;
        }

        rectTransform.anchoredPosition = anchoredPosition;

        if (Input.GetKeyDown(KeyCode.Space) && canPress)
        {
            StartCoroutine(ScissorCd());
        }
    }

    /// <summary>
    /// Shows spriteA and blocks Space for one second, then shows spriteB and allows presses again.
    /// </summary>
    IEnumerator ScissorCd()
    {
        this.GetComponent<RawImage>().texture = spriteA;
        canPress = false;
        yield return new WaitForSeconds(1f);
        this.GetComponent<RawImage>().texture = spriteB;
        canPress = true;

    }
}
