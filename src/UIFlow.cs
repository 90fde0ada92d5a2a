/*
 * Runs the main screen flow. A scroll view switches between a menu and a stats view, and the same
 * frame drives camera zoom, blob blur, the fade of the hint text and a bell when the session time
 * is reached. OnEnable loads difficulty, duration and the instructions flag from PlayerPrefs and
 * passes them through the On...Change handlers. Those handlers save only changed values and update
 * sliders, labels and TouchSensor. In Update, alpha fades out while TouchSensor reports touching
 * and back in otherwise, while showMenu, hasBeenDown and dragSwitch decide where the scroll snaps.
 * Other scripts read showingMenu, showingStats, menuAlpha and textColor through the static
 * Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public enum TweenType{
    Linear,
    CubicEaseIn,
    CubicEaseOut,
    CubicEaseInOut,
    EaseInBack,
    EaseOutBack,
    Bounce,
    Spring
}

public class UIFlow : MonoBehaviour {

    public float difficulty = 0.5f;
    /// <summary>
    /// In minutes; 31 or more turns the timer off and shows ∞ (see OnDurationChange).
    /// </summary>
    public float duration = 10f;
    public bool useDuration = true;
    /// <summary>
    /// # is replaced by the duration label, e.g. "10 " followed by the localized minutes word.
    /// </summary>
    public string duraText = "This pause is # long";
    public string duraText2 = "∞ pause";
    /// <summary>
    /// These are localization keys passed to GetString, not display text.
    /// </summary>
    public string fastText = "id_fast";
    public string slowText = "id_slow";
    public Color textBright = Color.white, textDark = Color.grey;
    public float fadeTime = 1f;
    /// <summary>
    /// As zoom eases from 0 to 1, the camera moves from cameraNormal to cameraClose shifted down by
    /// lerpFactor, and blob scale goes from cameraFocus to cameraBlur.
    /// </summary>
    public Vector3 cameraNormal = new Vector3(0, 0, -20);
    public float cameraFocus = 40f;
    public Vector3 cameraClose = new Vector3(0, 0, -7);
    public float cameraBlur = 2f;
    public CanvasGroup introGroup;
    public bool enableInstructions = true;
    public ScrollRect scrollRect;
    public RectTransform aboutButton;

    public Slider difficultySlider;
    public Text difficultyText;
    public Slider durationSlider;
    public Text durationText;
    public Text durationText2;
    public Text durationOnInfo;
    public Text durationOffInfo;
    public Toggle showInstructions;
    
    public AudioSource audioSource;
    public AudioSource bellSource;

    /// <summary>
    /// Ranges 0..1 and moves 1 per second, toward 0 while touching and toward 1 otherwise; exposed
    /// as menuAlpha.
    /// </summary>
    float alpha;
    CanvasGroup selectedGroup;
    Text text;
    Color baseColor;
    float fade;
    float zoom;
    Vector3 aboutPos;
    /// <summary>
    /// Set in OnEnable, so the most recently enabled UIFlow is the one returned.
    /// </summary>
    static UIFlow _instance;

    public static UIFlow Instance
    {
        get
        {
            return _instance;
        }
    }
    
    /// <summary>
    /// colorOff is colorOn with alpha 0; the two cross-fade the duration on/off info labels.
    /// </summary>
    Color colorOn, colorOff;
    bool showMenu;

    [ContextMenu("Clear PlayerPrefs")]
    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
    void OnEnable()
    {
        _instance = this;

        // HasKey keeps the inspector defaults when nothing is stored.
        if (PlayerPrefs.HasKey("difficulty")) difficulty = PlayerPrefs.GetFloat("difficulty", 0.5f);
        if (PlayerPrefs.HasKey("duration")) duration = PlayerPrefs.GetFloat("duration", 10f);
        if (PlayerPrefs.HasKey("instructions")) enableInstructions = PlayerPrefs.GetInt("instructions", 1) > 0;

        text = GetComponent<Text>();
        // The label starts fully transparent; Update fades it in from baseColor.
        baseColor = text.color; 
        text.color = Color.clear;

        // The about button's starting y determines the stats scroll limit computed in Update.
        aboutPos = aboutButton.localPosition;
        
        colorOn = durationOnInfo.color;
        colorOff = colorOn * new Color(1,1,1,0);

        OnShowMenu();       

        // Pushes the loaded values into the controls and TouchSensor; since they equal the fields,
        // nothing is saved again unless clamping changes the difficulty.
        OnDifficultyChange(difficulty);
        OnDurationChange(duration);
        OnInstructionsChange(enableInstructions);
    }

    public void OnShowMenu()
    {
        OnDifficultyChange(difficulty);

        selectedGroup = introGroup;
        showMenu = true;
        // Clearing dragSwitch keeps the next release from being treated as a drag that switches
        // views.
        dragSwitch = false;
    }

    public void OnShowStats()
    {
        OnDifficultyChange(difficulty);
        OnDurationChange(duration);

        showMenu = !showMenu;
        if (!showMenu) hasBeenDown = false; // require new open to scroll

        dragSwitch = false;

    }

    void ShowGroup(CanvasGroup group, float a)
    {
        // Opacity follows an ease-in-out curve of alpha times a, and the group is deactivated once
        // fully transparent.
        group.alpha = TweenUtils.CubicEaseInOut(0, 1, alpha * a);
        group.gameObject.SetActive(group.alpha > 0);
    }

    void Update()
    {
        // duration is scaled by 60 before the check; the bell plays on every frame the check
        // returns true.
        if (useDuration && TouchSensor.Instance.HasPassedDuration(duration * 60, true))
        {
            bellSource.Play();
        }

        alpha = Mathf.MoveTowards(alpha, TouchSensor.Instance.isTouching ? 0 : 1, Time.deltaTime);
        // Once the menu is fully shown, a playing source whose volume has reached 0 is stopped.
        if (alpha == 1 && audioSource.volume == 0 && audioSource.isPlaying)
        {
          audioSource.Stop();
        }
        if (alpha == 0)
        {
            selectedGroup = introGroup;
        }

        ShowGroup(introGroup, 1);

        float newPos = 1;

        bool doMove = false;
        float normPos = scrollRect.verticalNormalizedPosition;

        // Normalized position of the stats stop, from the about button's |y| over the scrollable
        // height. Example: |y| 400 and content height 2136 give 1 - 400/1000 = 0.6.
        float limit = 1 - Mathf.Abs(aboutPos.y) / (scrollRect.content.sizeDelta.y - 1136);

        // Escape steps out one level: open the menu, else leave a running session, else quit.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!showMenu)
            {
                Debug.Log("Show Menu");
                showMenu = true;
            }
            else if (TouchSensor.Instance.isRunning)
            {
                Debug.Log("Return to menu");
                TouchSensor.Instance.ReturnToMenu();
                showMenu = true;
            }
            else
            {
                Debug.Log("Quit");
                Application.Quit();
            }
        }

        // Snapping happens only after release; while held, the user scrolls freely and dragSwitch
        // records that a drag happened.
        if (!Input.GetMouseButton(0))
        {
            if (showMenu)
            {
                // Releasing a drag that pulled the menu below 0.9 switches to stats.
                if (normPos < 0.9f && dragSwitch)
                {
                    showMenu = false;
                    hasBeenDown = false;
                }
                
                doMove = true;
                newPos = 1;
            }
            else if (normPos > limit)
            {
                // In stats, releasing more than 0.1 above the limit reopens the menu, but only
                // after a drag and after the stop was reached; otherwise the view springs back to
                // the limit.
                if (normPos > limit + 0.1f && hasBeenDown && dragSwitch)
                {
                    showMenu = true;
                }
                else
                {
                    newPos = limit;
                    doMove = true;
                }

                // Coming within 0.01 of the limit marks the stats stop as visited, which a later
                // pull-up needs before it can reopen the menu.
                if (normPos < limit + 0.01f)
                {
                    hasBeenDown = true;// record scroll
                }
            }

            dragSwitch = false;
        }
        else
        {
            dragSwitch = true;
            if (normPos < 0.9f)
            {
                hasBeenDown = true;
            }
        }

        preScrollPos = normPos;

         // Closes about a tenth of the gap per frame at 60 fps.
         if (doMove) scrollRect.verticalNormalizedPosition = Mathf.Lerp(normPos, newPos, Time.deltaTime * 10);

        // 0 at the top (normPos 1), 1 at normPos 0.5 and 2 at the bottom.
        float lerpFactor = (1f - normPos) * 2;
        // The button turns from 90 to -90 degrees across the 0.1 band above the limit; e.g. limit
        // 0.6 and normPos 0.65 give 0.5, i.e. 0 degrees. In the menu, or while snapping down, the
        // top 0.1 band is used instead.
        float buttonLerp = Mathf.Clamp01((limit + 0.1f - normPos) / 0.1f);

        if (showMenu || (doMove && newPos < normPos))
        {
            buttonLerp = Mathf.Clamp01((1 - normPos) / 0.1f);
        }
        aboutButton.localRotation = Quaternion.Slerp(Quaternion.Euler(0, 0, 90), Quaternion.Euler(0, 0, -90), buttonLerp);

        // In stats, zoom eases to 1 over one second; in the menu it follows the scroll position
        // directly.
        if (!showMenu)
        {
            zoom = Mathf.MoveTowards(zoom, 1, Time.deltaTime);
        }
        else
        {
            zoom = lerpFactor;
        }
        
        float z = TweenUtils.CubicEaseOut(0, 1, zoom);
        // The camera moves only while the menu is partly visible and PauseStats is not zoomed.
        if (menuAlpha > 0 && !PauseStats.Instance.zoomed)
        {
            Camera.main.transform.localPosition = Vector3.Lerp(cameraNormal, cameraClose + Vector3.down*lerpFactor, z);
        }

        BlobRenderer.Instance.blobScale = Mathf.Lerp(cameraFocus, cameraBlur, z);

        if (text)
        {
            Color targetColor = textBright;
            // A light gradient with small particles switches the text to textDark for contrast.
            if (BlobRenderer.Instance.gradientColor.grayscale > 0.7f && ParticleEmission.Instance.size < 40f)
            {
                targetColor = textDark;
            }
            baseColor = Color.Lerp(baseColor, targetColor, Time.deltaTime * 2);

            
            string t = string.Empty;
            // A fast or slow hint is chosen only while touching at a bad pace.
            if (TouchSensor.Instance.isGood || !TouchSensor.Instance.isTouching)
            {
            }
            else
            {
                t = TouchSensor.Instance.isTooFast ? fastText : slowText;
                t = LocalizationManager.Instance.GetString(t);
            }

            // While currentTime is below 10, the duration message replaces any hint.
            if (TouchSensor.Instance.currentTime < 10)
            {
                OnDurationChange(duration);
                if (useDuration)
                {
                   t =  duraText.Replace("#", durationText.text);
                }
                else
                {
                    t = duraText2;
                }
            }

            // New text shows and fades toward 1 - alpha only when the menu is fully hidden;
            // otherwise the old text remains while fading out.
            if (!string.IsNullOrEmpty(t) && menuAlpha == 0)
            {
                text.text = t;
                fade = Mathf.MoveTowards(fade, 1 - alpha, Time.deltaTime / fadeTime);
            }
            else
            {
                fade = Mathf.MoveTowards(fade, 0, Time.deltaTime / fadeTime); 
            }

            text.color = new Color(baseColor.r, baseColor.g, baseColor.b, TweenUtils.CubicEaseInOut(0, baseColor.a, fade));
        }

        if (useDuration)
        {
            // The label for the active mode fades in while the other fades out.
            durationOnInfo.color = Color.Lerp(durationOnInfo.color, colorOn, Time.deltaTime * 5);
            durationOffInfo.color = Color.Lerp(durationOffInfo.color, colorOff, Time.deltaTime * 5);
        }
        else
        {
            durationOnInfo.color = Color.Lerp(durationOnInfo.color, colorOff, Time.deltaTime * 5);
            durationOffInfo.color = Color.Lerp(durationOffInfo.color, colorOn, Time.deltaTime * 5);
        }
    }

    /// <summary>
    /// Re-runs the handlers so the labels pick up the newly loaded strings.
    /// </summary>
    public void OnLocalizationLoaded()
    {
        OnDifficultyChange(difficulty);
        OnDurationChange(duration);
    }

    public void OnDifficultyChange(float f)
    {
        // Clamped to 0..1; saved only on change, then the label, the slider and TouchSensor are
        // updated.
        f = Mathf.Clamp01(f);
        if (f != difficulty)
        {
            PlayerPrefs.SetFloat("difficulty", f);
            PlayerPrefs.Save();
        }
        difficulty = f;
        difficultyText.text = TouchSensor.Instance.DifficultyName(f);
        difficultySlider.value = f;
        TouchSensor.Instance.ApplyDifficulty(f);
    }

    public void OnInstructionsChange(bool b)
    {
        if (b != enableInstructions)
        {
            PlayerPrefs.SetInt("instructions", b ? 1 : 0);
            PlayerPrefs.Save();
        }
        enableInstructions = b;
        showInstructions.isOn = enableInstructions;
    }

    public void OnDurationChange(float f)
    {
        if (f != duration)
        {
            PlayerPrefs.SetFloat("duration", f);
            PlayerPrefs.Save();
        }
        duration = f;
        // Values below 31 are minutes; 31 and above mean no limit. Examples: 10 gives "10", 7.6
        // rounds to "08", 31 gives "∞".
        useDuration = duration < 31;
        durationSlider.value = duration;
        durationText.text = useDuration ? Mathf.RoundToInt(duration).ToString("d2") : "∞";
        durationText.text += " " + LocalizationManager.Instance.GetString("id_minutes");
        durationText2.text = durationText.text;
    }

    float preScrollPos;
    bool hasBeenDown;
    bool dragSwitch;
    /// <summary>
    /// True while the menu view is selected and at least partly visible.
    /// </summary>
    public bool showingMenu
    {
        get
        {
            return showMenu && alpha > 0;
        }
    }
    /// <summary>
    /// True in stats mode or when the menu is scrolled below 0.99.
    /// </summary>
    public bool showingStats
    {
        get
        {
            return !showMenu || scrollRect.verticalNormalizedPosition < 0.99f;
        }
    }
    public float menuAlpha
    {
        get
        {
            return alpha;
        }
    }
    public Color textColor
    {
        get
        {
            return baseColor;
        }
    }
}
