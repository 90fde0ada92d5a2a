/*
 * Binds a Slider to one TouchSensor tuning value chosen by sliderMode. Start sets the slider's
 * range and reads the current value, and SetValue writes a new value back and shows it in a child
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public enum SliderMode{
    MinSpeed,
    MaxSpeed,
    TouchTimeout
}

public class UISliderHelper : MonoBehaviour {

    public SliderMode sliderMode;
    public float minValue;
    public float maxValue = 1;

    Slider slider;
    Text text;

    void Start () {
        slider = GetComponent<Slider>();
        // Needs a direct child named "Value" that has a Text component.
        text = transform.FindChild("Value").GetComponent<Text>();
        slider.minValue = minValue;
        slider.maxValue = maxValue;
        slider.value = GetValue();
    }

    float GetValue()
    {
        switch (sliderMode)
        {
            case SliderMode.MinSpeed:
                return TouchSensor.Instance.minSpeed;
            case SliderMode.MaxSpeed:
                return TouchSensor.Instance.maxSpeed;
            // TouchTimeout, like any mode not listed, maps to touchLiftTimeout.
            default:
                return TouchSensor.Instance.touchLiftTimeout;
        } 
    }
    
    public void SetValue(float v)
    {
        // The raw float is shown without formatting.
        text.text = v.ToString();
        switch (sliderMode)
        {
            case SliderMode.MinSpeed:
                TouchSensor.Instance.minSpeed = v;
                break;
            case SliderMode.MaxSpeed:
                TouchSensor.Instance.maxSpeed = v;
                break;
            default:
                TouchSensor.Instance.touchLiftTimeout = v;
                break;
        }
    }
}
