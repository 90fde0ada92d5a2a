// A small replacement for the analytics SDK parts that GA_User.cs calls. The analytics server is
// not rebuilt: events are queued in memory and nothing is sent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public static class GA
{
	public static void LogWarning(string message)
	{
		Console.WriteLine(message);
	}
}

public static class GA_Submit
{
	public enum CategoryType { GA_User }
}

public static class GA_ServerFieldTypes
{
	public enum FieldType
	{
		Gender, Birth_year, Friend_Count, Ios_id, Android_id, Platform, Device, Os, OsVersion, Sdk,
		InstallPublisher, InstallSite, InstallCampaign, InstallAdgroup, InstallAd, InstallKeyword, FacebookID, AndroidAdID
	}

	/// <summary>Each field's server name: its words in lower case joined by '_' (OsVersion is os_version).</summary>
	public static readonly Dictionary<FieldType, string> Fields = Enum.GetValues(typeof(FieldType)).Cast<FieldType>()
		.ToDictionary(f => f, f => Regex.Replace(f.ToString(), "(?<=[a-z])(?=[A-Z])", "_").ToLowerInvariant());
}

public static class GA_Queue
{
	public class Item
	{
		public Hashtable values;
		public GA_Submit.CategoryType category;
		public bool flag;
	}

	/// <summary>The queued events, in order.</summary>
	public static readonly List<Item> Items = new List<Item>();

	public static void AddItem(Hashtable values, GA_Submit.CategoryType category, bool flag)
	{
		Items.Add(new Item { values = values, category = category, flag = flag });
	}
}
