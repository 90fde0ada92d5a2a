/*
 * Sets the LayoutElement's minimum width to the widest preferred width among child Texts. With
 * keyLookUp entries, each Text is filled in turn with every entry's localized string, measured and
 * then given back its own text. DoLayout runs in Start and again when LocalizationManager finishes
 * parsing.
 */
using UnityEngine;
using UnityEngine.UI;

public class FitWidth : LocalizationLayout {
	public string[] keyLookUp = new string[0];

	void Start () {
		DoLayout();
	}
	
	public override void DoLayout() {
		LayoutElement e = GetComponent<LayoutElement>();
		Text[] texts = GetComponentsInChildren<Text>();
		float max = 0;
		
		for(int i=0;i<texts.Length;i++) {
			if(keyLookUp.Length == 0) {
				max = Mathf.Max(LayoutUtility.GetPreferredWidth(texts[i].rectTransform), max);
			} else {
				string s = texts[i].text;
				for(int j=0;j<keyLookUp.Length;j++) {
					
					// An entry with a space keeps its first word as a literal prefix and looks up
					// the second; e.g. "1 key" yields "1 " plus GetString("key"). Any further
					// words are ignored.
					if(keyLookUp[j].Contains(" ")) {
						string[] arr = keyLookUp[j].Split(' ');
						texts[i].text = arr[0] + " " + LocalizationManager.Instance.GetString(arr[1]);
					} else {
						texts[i].text = LocalizationManager.Instance.GetString(keyLookUp[j]);
					}
					max = Mathf.Max(LayoutUtility.GetPreferredWidth(texts[i].rectTransform), max);
				}
				// Restores the displayed text after measuring every candidate.
				texts[i].text = s;
			}
		}
		
		e.minWidth = max;
	}
}
