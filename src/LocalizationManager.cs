using System.Collections.Generic;
using System.Xml;
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// One id and text pair from the table.
/// </summary>
[Serializable]
public class LocalizedString
{
    public string id = string.Empty;
    public string text = string.Empty;
}

public class LocalizationManager : MonoBehaviour {
	static LocalizationManager _instance;
	private static readonly char[] whitespace = new char[] { ' ', '\n', '\t', '\r', '\u000C', '\u000B' };
	public static LocalizationManager Instance {		
		get {
            // Looks the manager up in the scene when Instance is read before Awake has run.
            if (_instance == null) {
                _instance = (LocalizationManager)FindObjectOfType (typeof (LocalizationManager));
			}

			return _instance;
		}
	}
	void Awake() {
		_instance = this;
		
		switch(Application.systemLanguage) {
		case SystemLanguage.French:
			configFile = "french.xml";
			break;
		case SystemLanguage.Danish:
			configFile = "danish.xml";
			break;
		case SystemLanguage.Swedish:
			configFile = "swedish.xml";
			break;
		case SystemLanguage.Italian:
			configFile = "italian.xml";
			break;
		case SystemLanguage.German:
			configFile = "german.xml";
			break;
		case SystemLanguage.Spanish:
			configFile = "spanish.xml";
			break;
		case SystemLanguage.Chinese:
			// Generic Chinese uses the traditional table.
			configFile = "chinese_traditional.xml";
			break;
		case SystemLanguage.ChineseSimplified:
			configFile = "chinese_simplified.xml";
			break;
		case SystemLanguage.ChineseTraditional:
			configFile = "chinese_traditional.xml";
			break;
		case SystemLanguage.Russian:
			configFile = "russian.xml";
			break;
		case SystemLanguage.Japanese:
			configFile = "japanese.xml";
			break;
		default:
			configFile = "english.xml";
			break;
		}
		
		LoadFromCache();
	}

	IEnumerator LoadAsync(string path) {
        WWW www = new WWW (path);
        yield return www;
		
		// On a download error the message is logged and the current table stays as it is.
		if(string.IsNullOrEmpty(www.error)) {		
			string xmlData = www.text;
			ParseXML(xmlData);
		} else {
			Debug.Log("Couldn't open " + path);
		}
	}

    /// <summary>
    /// Messages gathered during one ParseXML run; AddError appends each one after a blank line.
    /// </summary>
    private string errors = string.Empty;
    public string configFile;
    public LocalizedString[] strings = new LocalizedString[0];
    public UnityEvent onLoadComplete;

    void LoadFromCache()
    {
        string path = Application.streamingAssetsPath + "/" + configFile;
        StartCoroutine(LoadAsync(path));
    }

    void AddError(string error)
    {
        if (!string.IsNullOrEmpty(error))
        {
            errors += error + "\n\n";
        }
    }

    public bool ParseXML(string xmlData)
    {
        XmlDocument doc = new XmlDocument();
        // With no resolver, external entities and DTDs in the file are not fetched.
        doc.XmlResolver = null;
		
		try {
			doc.LoadXml(xmlData);
		} catch(XmlException e) {
			OnDownloadError(e.ToString(), true);
			return false;
		}
		
        errors = string.Empty;
        strings = new LocalizedString[0];

        // Walks the top-level nodes and hands each one's children to ParseXMLNode, so only entries
        // directly under the root are read.
        for (XmlNode n = doc.FirstChild; n != null; n = n.NextSibling)
        {
            ParseXMLNode(n.FirstChild);
        }

        // Localizers run only after the whole table is filled, so their lookups see every entry.
        UILocalizer[] localizers = (UILocalizer[])Resources.FindObjectsOfTypeAll(typeof(UILocalizer));
        foreach (UILocalizer localizer in localizers)
        {
            AddError(localizer.UpdateLocalization());
        }

        LocalizationLayout[] layouts = Resources.FindObjectsOfTypeAll<LocalizationLayout>();
        for (int i = 0; i < layouts.Length; i++)
        {
            layouts[i].DoLayout();
        }

        // Returns false when any error was gathered, even though the new table is already in
        // place.
        if (!string.IsNullOrEmpty(errors))
        {
            OnDownloadError(errors, true);
            return false;
        }

        if(onLoadComplete != null) onLoadComplete.Invoke();
        return true;
    }
	
	public void LoadRawImage(RawImage image, string path) {
		StartCoroutine(LoadRawImageCo(image, path));
	}

    IEnumerator LoadRawImageCo(RawImage image, string path)
    {
        string url = path;
        // Paths without http or https are taken as relative to StreamingAssets.
        if (!url.Contains("http://") && !url.Contains("https://"))
        {
            url = Application.streamingAssetsPath + "/" + path;
        }

        WWW www = new WWW(url);
        if (!string.IsNullOrEmpty(www.error))
        {
            OnDownloadError(www.error, true);
            yield break;
        }

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            OnDownloadError(www.error, true);
            yield break;
        }

        // The texture is only read when an image was given.
        Texture2D texture = image != null ? www.textureNonReadable : null;
        if(texture != null) {
        	image.texture = texture;
        }
    }

    /// <summary>
    /// Trims every line and joins them with newlines; leading blank lines vanish because no newline
    /// is added while the result is empty, e.g. "\n  a\n   b " becomes "a\nb".
    /// </summary>
    public static string NormalizeXML(string source)
    {
        string[] lines = source.Split('\n');
        string result = string.Empty;
        for (int i = 0; i < lines.Length; i++)
        {
            if (!string.IsNullOrEmpty(result))
            {
                result += "\n";
            }
            result += lines[i].Trim();
        }
        return result.Trim();
    }

    /// <summary>
    /// Returns the first attribute with that name, or an empty string when there is none.
    /// </summary>
    string GetAttribute(XmlNode node, string attrib)
    {
        for (int i = 0; i < node.Attributes.Count; i++)
        {
            if (node.Attributes[i].Name == attrib)
            {
                return node.Attributes[i].Value;
            }
        }
        return string.Empty;
    }

    void ParseXMLNode(XmlNode node)
    {
        for (; node != null; node = node.NextSibling)
        {
            // Only string elements and comments are accepted; any other node is recorded as an
            // error.
            switch (node.Name)
            {
                case "string":
                    string id = GetAttribute(node, "id");
                    string text = NormalizeXML(node.InnerText);
                    AddString(id, text);
                    break;

                case "#comment":
                    break;

                default:
                    AddError("UNKNOWN TAG: \n\t id = \"" + node.Name + "\" \n\t content = \"" + node.InnerText + "\"");
                    break;
            }
        }
    }

    public void Clear()
    {
        strings = new LocalizedString[0];
    }
    /// <summary>
    /// Copies the array on every call and appends even a duplicate id; GetString returns the first
    /// match, so the earlier entry wins.
    /// </summary>
    public void AddString(string id, string text)
    {
        List<LocalizedString> ls = new List<LocalizedString>(strings);

        LocalizedString s = new LocalizedString();
        s.id = id;
        s.text = text;
        ls.Add(s);

        strings = ls.ToArray();
    }

    public string GetString(string id)
    {
        for (int i = 0; i < strings.Length; i++)
        {
            if (strings[i].id == id)
            {
                return strings[i].text;
            }
        }
        // An unknown id comes back unchanged as its own text.
        return id;
    }

    public bool GetBool(string id)
    {
        string s = GetString(id);
        // True only for the exact text "true".
        return s == "true";
    }

    public void OnDownloadError(string error, bool isError)
    {
        Debug.Log(error);
    }
}
