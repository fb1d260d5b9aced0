/*
 * Keeps a shared minute:second play clock, the player's currency and lives, and redraws their UI
 * text. Update counts whole seconds and raises the static second and minute events. This component
 * handles those events itself to refresh the clock. Currency and lives text is redrawn every
 * frame, so other scripts only change the fields.
 */
using System;
using TMPro;
using UnityEngine;

public class GeneralVariables : MonoBehaviour
{
    public static int Minute { get; private set; }
    public static int Second { get; private set; }
    public static Action OnMinuteChanged;
    public static Action OnSecondChanged;
    public int currency;
    private float timer = 1f;
    public TextMeshProUGUI time;
    public TextMeshProUGUI curr;  
    public TextMeshProUGUI livestext;
    public int lives = 3;

    void Start()
    {
        Minute = 0;
        Second = 0;
        currency = 0;
    }

    void Update()
    {
        // timer counts down from 1 and is later topped up by adding 1 rather than set to 1. That
        // way any overshoot carries over and the clock does not drift.
        timer -= Time.deltaTime;

        // Check if a second has passed
        if (timer <= 0f)
        {
            Second++;

            // Publish the second change
            OnSecondChanged?.Invoke();

            if (Second == 60)
            {
                Minute++;
                // Publish the minute change
                OnMinuteChanged?.Invoke();

                Second = 0;

                // Publish the second change
                OnSecondChanged?.Invoke();
            }

            // Reset the timer
            timer += 1f;
        }
        UpdateLives();
        UpdateCurrency();
    }

    void OnEnable()
    {
        OnMinuteChanged += UpdateTime;
        OnSecondChanged += UpdateTime;
    }

    void OnDisable()
    {
        OnMinuteChanged -= UpdateTime;
        OnSecondChanged -= UpdateTime;
    }

    /// <summary>
    /// Builds text such as 03:07 for 3 minutes 7 seconds.
    /// </summary>
    void UpdateTime()
    {
        // Logic for updating the UI with the appropriate timer

        time.text = string.Format("{0}:{1:00}", Minute.ToString("00"), Second);
    }

    void UpdateCurrency() {
        curr.text = currency.ToString();
    }

    void UpdateLives() {
        var shown = lives;
        // Negative lives are shown as 0.
        if(lives < 0) { shown = 0; }
        livestext.text = shown.ToString();
    }



}
