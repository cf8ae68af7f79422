/*
 * Drains a UISlider over time as a countdown and recolors an overlay sprite as it empties. Init
 * sets the full amount and starts the countdown. UpdateSlider must then be called each frame to
 * subtract elapsed seconds and raise the two events. UpdateSliderValue takes extra chunks off, and
 * Refill restores the full amount. SetValue is a separate direct setter that ignores the countdown
 * fields.
 */
using UnityEngine;

public class KTSlider : MonoBehaviour {
    #region Private Members
    private UISlider slider;

    private bool canUpdateSlider;

    /// <summary>
    /// Limits SliderLessThan20 to one call per fill; only Refill clears it.
    /// </summary>
    private bool hasCalledLessDelegate;

    private float maxValue;

    /// <summary>
    /// Remaining amount, reduced in seconds by UpdateSlider; the slider shows changingVal/maxValue.
    /// </summary>
    private float changingVal;
    #endregion

    public UISprite overlaySprite;

    #region Delegates
    public delegate void KTSliderDelegate();
    #endregion

    #region Events
    public event KTSliderDelegate SliderEmpty;
    public event KTSliderDelegate SliderLessThan20;
    #endregion

    void Start()
    {
        AssignSlider();
    }

    void AssignSlider()
    {
        if(slider == null)
            slider = gameObject.GetComponent<UISlider>();
    }

    #region Public Methods
    public void Init(float val)
    {
        maxValue = val;

        changingVal = val;

        if(slider == null)
        {
            slider = gameObject.GetComponent<UISlider>();
        }

        overlaySprite.color = Color.green;

        canUpdateSlider = true;
    }

    public void UpdateSlider()
    {
        if(canUpdateSlider)
        {
            changingVal -= Time.deltaTime;

            // Example: after Init(10) and 8 s of updates, changingVal is 2 and the value is 0.2.
            // That is under 0.3 but not under 0.1, so the overlay turns yellow. Colors here only
            // move toward red; green comes back through Init or Refill.
            slider.value = changingVal/maxValue;

            if (slider.value < 0.1f)
            {
                if(overlaySprite.color != Color.red)
                    overlaySprite.color = Color.red;
            }
            else if(slider.value < 0.3f)
            {
                if (overlaySprite.color != Color.yellow)
                    overlaySprite.color = Color.yellow;
            }

            // Fires on the first update below 0.2 (for example 1.9 of 10), once per fill.
            if(!hasCalledLessDelegate && slider.value < 0.2f)
            {
                hasCalledLessDelegate = true;

                if (SliderLessThan20 != null)
                {
                    SliderLessThan20();
                }
            }

            if(changingVal <= 0)
            {
                // Stops the countdown before raising SliderEmpty. Refill does not set this back,
                // so only Init restarts the countdown.
                canUpdateSlider = false;

                if(SliderEmpty != null)
                {
                    SliderEmpty();
                }
            }
        }
    }

    /// <summary>
    /// The int parameter hides the maxValue field, so the countdown is neither read nor changed.
    /// The cast makes the division fractional, so SetValue(3, 4) gives 0.75.
    /// </summary>
    public void SetValue(int curValue, int maxValue)
    {
        AssignSlider();
        slider.value = (float)curValue/maxValue;

    }

    public void UpdateSliderValue(float val)
    {
        changingVal -= val;

        // The clamp keeps the remaining amount from going negative; the next UpdateSlider still
        // subtracts frame time before it checks for empty.
        if (changingVal < 0)
            changingVal = 0;
    }

    public void Refill()
    {
        hasCalledLessDelegate = false;
        changingVal = maxValue;
        overlaySprite.color = Color.green;
    }
    #endregion
}
