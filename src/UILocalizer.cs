/*
 * Fills a UI Text on Start with the localized string for key, optionally hiding child graphics
 * when there is no translation, switching to alternateFont when the localization flag says so, and
 * upper-casing.
 */
using UnityEngine;
using UnityEngine.UI;
public class UILocalizer : MonoBehaviour {

    //if required, a message is returned when the string is not found
	public bool required = true;
	public bool hideIfEmpty;
	public string key = string.Empty;
	public Font alternateFont;
	public bool capitalizeText;
	// Use this for initialization
	void Start () {
		UpdateLocalization();
	}
	
	public string UpdateLocalization () {

		string val = LocalizationManager.Instance.GetString(key);
		
		// A key counts as missing when GetString returns the key itself or an empty string; with
		// required set, an error message is returned and the Text is left as is.
		if ((val == key || string.IsNullOrEmpty(val)) ){
			if(required){
				return "Key not found: \"" + key + "\"";
			}
			else if (hideIfEmpty){
				// true includes inactive children.
				Graphic[] graphs = GetComponentsInChildren<Graphic>(true);
                foreach (Graphic g in graphs)
                {
                    g.enabled = false;
                }
			}
			
		}
		else{
			if (hideIfEmpty){
				Graphic[] graphs = GetComponentsInChildren<Graphic>(true);
				foreach (Graphic g in graphs){
					g.enabled = true;
				}
			}
		}

		Text myText = GetComponent<Text>();
		if (myText != null){
			

			myText.text = val;

			// The font switch needs both an assigned alternateFont and the id_use_alternate_font
			// flag, and also sets the size to 75.
			if (alternateFont != null){
				if (LocalizationManager.Instance.GetBool("id_use_alternate_font")){
					this.changeFont();
				}
			}

			if (capitalizeText){
				myText.text = myText.text.ToUpper();
			}
			return null;
		}
		return null;
		
	}
	
	public void changeFont(){
		Text myText = GetComponent<Text>();
		myText.font = alternateFont; 
		myText.fontSize = 75;
	}
}
