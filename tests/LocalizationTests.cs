using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : EngineTest
{
	[Fact]
	public void TheSystemLanguagesFileLoadsAndAnUnlistedLanguageLoadsEnglish()
	{
		Application.systemLanguage = SystemLanguage.French;
		MenuScene menu = new MenuScene();
		// Before the first frame nothing is loaded, so the key itself comes back.
		Assert.Equal("id_hard", menu.localization.GetString("id_hard"));
		Frames(0.1f);
		Assert.Equal("Difficile", menu.localization.GetString("id_hard"));
		Assert.Equal("RALENTIR", menu.label.GetComponent<Text>().text);
		Assert.Equal("Moyen", menu.flow.difficultyText.text);

		Engine.Reset();
		Application.systemLanguage = SystemLanguage.Unknown;
		menu = new MenuScene();
		Frames(0.1f);
		Assert.Equal("Hard", menu.localization.GetString("id_hard"));
	}

	[Fact]
	public void ParseXmlKeepsTheFirstOfTwoIdsAndRejectsUnknownTagsAndMalformedXml()
	{
		LocalizationManager lm = Make<LocalizationManager>();
		bool raised = false;
		lm.onLoadComplete = new UnityEvent();
		lm.onLoadComplete.AddListener(() => raised = true);
		// Of two strings with the same id, the first is kept. Each line is trimmed and blank lines
		// are dropped, so the text becomes "one\ntwo", and the XML comment is skipped.
		Assert.True(lm.ParseXML("<s><string id='a'>\n  one\n   two  \n</string><string id='a'>second</string><!-- note --></s>"));
		Assert.True(raised);
		Assert.Equal("one\ntwo", lm.GetString("a"));

		raised = false;
		// An unknown tag fails the parse without raising the event, yet the string read before it
		// stays; malformed XML also fails and leaves that string in place.
		Assert.False(lm.ParseXML("<s><string id='b'>kept</string><bad>x</bad></s>"));
		Assert.False(raised);
		Assert.Equal("kept", lm.GetString("b"));
		Assert.False(lm.ParseXML("<s><string id='c'>"));
		Assert.Equal("kept", lm.GetString("b"));
	}

	[Fact]
	public void UILocalizerSetsItsTextOrHidesOrReportsAMissingKey()
	{
		LocalizationManager lm = Make<LocalizationManager>();
		UILocalizer label = Make<UILocalizer>(typeof(Text));
		Text text = label.GetComponent<Text>();
		label.key = "t";
		label.capitalizeText = true;
		label.alternateFont = new Font();
		// The id_use_alternate_font string switches the label to its alternate font at size 75,
		// and capitalizeText upper-cases the value.
		Assert.True(lm.ParseXML("<s><string id='id_use_alternate_font'>true</string><string id='t'>slow</string></s>"));
		Assert.Equal("SLOW", text.text);
		Assert.Same(label.alternateFont, text.font);
		Assert.Equal(75, text.fontSize);

		label.key = "missing";
		label.required = false;
		label.hideIfEmpty = true;
		// With the key missing and not required, the label returns null and hides itself; once
		// required, it returns the message and keeps its old text.
		Assert.Null(label.UpdateLocalization());
		Assert.False(text.enabled);

		label.required = true;
		text.text = "before";
		Assert.Equal("Key not found: \"missing\"", label.UpdateLocalization());
		Assert.Equal("before", text.text);
		Assert.False(lm.ParseXML("<s/>"));
	}

	[Fact]
	public void FitWidthTakesTheWidestTextOverItsKeysAndPutsTheShownTextBack()
	{
		LocalizationManager lm = Make<LocalizationManager>();
		lm.ParseXML("<s><string id='a'>ab</string><string id='b'>abcdef</string></s>");
		FitWidth row = Make<FitWidth>(typeof(LayoutElement));
		Text shown = new GameObject("text", typeof(RectTransform)).AddComponent<Text>();
		shown.transform.SetParent(row.transform, false);
		shown.text = "shown";
		row.keyLookUp = new string[] { "a", "b" };
		row.DoLayout();
		// The stub gives 7 units per character at font size 14, so "abcdef" makes 42; 91 is 13
		// characters, the length of "longprefix ab".
		Assert.Equal(42f, row.GetComponent<LayoutElement>().minWidth);
		row.keyLookUp = new string[] { "a", "b", "longprefix a" };
		row.DoLayout();
		Assert.Equal(91f, row.GetComponent<LayoutElement>().minWidth);
		Assert.Equal("shown", shown.text);
	}

	[Fact]
	public void LoadRawImageSetsTheTextureReportsAMissingFileAndFetchesASecureAddress()
	{
		LocalizationManager lm = Make<LocalizationManager>();
		RawImage image = Make<RawImage>();
		File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "test.png"), new byte[] { 1, 2, 3 });
		lm.LoadRawImage(image, "test.png");
		Frames(0.05f);
		Assert.Equal(new byte[] { 1, 2, 3 }, ((Texture2D)image.texture).GetRawTextureData());

		Texture before = image.texture;
		TextWriter stdout = Console.Out, log = new StringWriter();
		Console.SetOut(log);
		lm.LoadRawImage(image, "missing.png");
		Frames(0.05f);
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		// The listener only notes that a connection came in and closes it, so the https fetch
		// fails and the image keeps its earlier texture.
		Task<bool> asked = server.AcceptTcpClientAsync().ContinueWith(c => { c.Result.Close(); return true; });
		lm.LoadRawImage(image, "https://localhost:" + ((IPEndPoint)server.LocalEndpoint).Port + "/remote.png");
		Frames(0.05f);
		server.Stop();
		Console.SetOut(stdout);
		Assert.Same(before, image.texture);
		Assert.Contains("missing.png", log.ToString());
		Assert.True(asked.Wait(5000));
	}
}
