/*
 * Shows staged instruction text chosen by the current particle size, plus a moving dot and circle
 * whose position is passed to TouchSensor. Each Update scans all entries: among the unshown
 * entries whose size range contains the size, the last one wins, and entries whose maxSize has
 * been passed are marked shown. The label fades out fully before swapping text, forceWhite and
 * followTouch, then fades back in. When the session duration ends, every entry is marked shown and
 * the end message is used; showing the menu resets them. Colours are also dimmed by UIFlow's
 * menuAlpha.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stage, active while ParticleEmission size lies within [minSize, maxSize].
/// </summary>
[System.Serializable]
public struct Instruction
{
    [Multiline]
    public string text;
    public float minSize;
    public float maxSize;
    public bool showCircle;
    public bool forceWhite;
    public bool followTouch;

    /// <summary>
    /// Set once size passes maxSize or the duration ends, and cleared when the menu shows; a shown
    /// entry is skipped even if size falls back into its range.
    /// </summary>
    public bool hasBeenShown;
}

public class UIIntstructions : MonoBehaviour {


    public Instruction[] instructions = new Instruction[0];
    public Vector3 mouseOffset = new Vector3(0, -200, 0);
    public Vector3 origin = new Vector3(0f, 0f, 0f);
    
    Text text;
    [Multiline]
    public string durationEnd = "id_end";
    public Image dot, circle, attention;
    float fade = 1;
    float circleFade;
    public float motionRadius;
    public Text introText;
    public float motionSpeed
    {
        get
        {
            // A tenth of TouchSensor.maxSpeed capped at 0.5, e.g. maxSpeed 3 gives 0.3; this sets
            // how fast the dot travels its path.
            return Mathf.Min(0.5f, TouchSensor.Instance.maxSpeed * 0.1f);
        }
    }

    void OnEnable()
    {
        text = GetComponent<Text>();
        text.text = string.Empty;
        text.color = Color.clear;
        circle.color = Color.clear;
        dot.color = Color.clear;

        
        // The dot's starting position is the centre of its figure-eight path.
        circlePos = dot.transform.localPosition;
        

    }

    Vector3 circlePos;

    bool showCircle;
    bool forceWhite;
    bool followTouch;
    void Update()
    {
        string newText = null;
        showCircle = false;
        // Default whiteness when no entry overrides it.
        bool nextWhite = ParticleEmission.Instance.size > 15;
        bool nextFollow = false;
        
        for (int i = 0; i < instructions.Length; i++)
        {
            Instruction inst = instructions[i];
            if (ParticleEmission.Instance.size >= inst.minSize &&
                ParticleEmission.Instance.size <= inst.maxSize)
            {
                if (!inst.hasBeenShown)
                {
                    newText = inst.text;
                    showCircle = inst.showCircle;
                    nextWhite = inst.forceWhite;
                    nextFollow = inst.followTouch;
                }
            }
            else if (ParticleEmission.Instance.size > inst.maxSize){
                // Written through the array index because inst is a copy of the struct.
                instructions[i].hasBeenShown = true;    
                nextWhite = inst.forceWhite;
                nextFollow = inst.followTouch;
            }
        }

        // With instructions disabled, follow-touch stages show no text, and their circle is hidden
        // until the menu is fully shown.
        if (nextFollow && !UIFlow.Instance.enableInstructions)
        {
            if (UIFlow.Instance.menuAlpha < 1)
            {
                showCircle = false;
            }

            newText = string.Empty;
        }


        if (TouchSensor.Instance.HasDurationEnded())
        {
            for (int i = 0; i < instructions.Length; i++)
            {
                instructions[i].hasBeenShown = true;
            }
            newText = durationEnd;
            nextFollow = false;
            nextWhite = true;
        }

        if (!string.IsNullOrEmpty(newText))
        {
            newText = LocalizationManager.Instance.GetString(newText);
        }

        // Fades out on empty or changed text and swaps only at fade 0, so the change is never
        // visible; matching text fades back in at 1 per second.
        if (string.IsNullOrEmpty(newText) || text.text != newText)
        {
            fade = Mathf.MoveTowards(fade, 0, Time.deltaTime);
            if (fade == 0)
            {
                forceWhite = nextWhite;
                followTouch = nextFollow;
                text.text = newText;
            }


        }
        else
        {
            fade = Mathf.MoveTowards(fade, 1, Time.deltaTime);
        }

        // Once the menu is up and the label fully faded, all stages become available again.
        if (UIFlow.Instance.showingMenu && fade == 0)
        {
            for (int i = 0; i < instructions.Length; i++)
            {
                instructions[i].hasBeenShown = false;
            }
        }

        if (UIFlow.Instance.showingStats)
        {
            showCircle = false;
        }

        circleFade = Mathf.MoveTowards(circleFade, showCircle ? 1 : 0, Time.deltaTime);

        // Repeats every 4 s: ramps 0 to 1 in the first second, then holds at 1.
        float pulse = Mathf.Clamp01(Time.time % 4);

        if (introText)
        {
            Color baseColor = introText.color;
            if (UIFlow.Instance.enableInstructions)
            {
                baseColor.a = Mathf.Clamp01(Mathf.Sin(Time.time * 2) * 0.5f + 0.5f);
            }
            else
            {
                baseColor.a = 0f;
            }
            introText.color = baseColor;
        }

        Color baseTextColor = forceWhite ? UIFlow.Instance.textBright : UIFlow.Instance.textColor;
        baseTextColor.a *= fade * (1-UIFlow.Instance.menuAlpha);
        text.color = baseTextColor;

        Color circleColor = UIFlow.Instance.textBright;
        circleColor.a *= circleFade;


        float t = Time.time * motionSpeed;
        

        dot.color = circleColor;
        Color attentionColor = circleColor;
        // The attention ring is brightest at pulse 0.5 and visible only with the menu; its scale
        // shrinks from 1 to 0 over the ramp.
        attentionColor.a *= UIFlow.Instance.menuAlpha * (1-Mathf.Abs(pulse-0.5f) * 2);
        attention.color = attentionColor;
        attention.transform.localScale = Vector3.one * Mathf.Lerp(1, 0, pulse);
        circleColor.a *= 1-UIFlow.Instance.menuAlpha;
        circle.color = circleColor;

        // Figure-eight: x runs at t with amplitude 2 * motionRadius, y at 2t with amplitude
        // motionRadius.
        dot.transform.localPosition = circlePos + new Vector3(Mathf.Cos(t) * 2 * motionRadius, Mathf.Sin(t * 2) * motionRadius,  0);
        circle.transform.localScale = Vector3.one * TweenUtils.Elastic(0, 1, circleFade * (1-UIFlow.Instance.menuAlpha), 1);


        // Every frame TouchSensor gets the dot's world position and whether the circle is active.
        TouchSensor.Instance.Follow(dot.transform.position, showCircle);

        if (followTouch)
        {
            // The label trails the pointer plus mouseOffset, shifted by the negative
            // referenceScreenCenter.
            Vector3 newPos = TouchSensor.Instance.curMouse + mouseOffset;
            newPos = newPos + new Vector3(-TouchSensor.referenceScreenCenter.x, -TouchSensor.referenceScreenCenter.y, 0);
            transform.localPosition = Vector3.Lerp(transform.localPosition, newPos, Time.deltaTime);
        }
        else
        {
            this.transform.localPosition = origin;
        }
    }
}
