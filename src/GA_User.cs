/*
 * Builds a new-user analytics event from optional profile, device and install-attribution values
 * and queues it for submission. The three public NewUser overloads all pass into CreateNewUser,
 * giving null for each field they do not take. CreateNewUser adds one Hashtable entry per supplied
 * value, keyed by the server field name looked up in GA_ServerFieldTypes.Fields, and skips nulls,
 * so only provided data is sent. If nothing was supplied, the event is dropped with a warning
 * instead of being queued.
 */
using System.Collections;

/// <summary>
/// GameAnalytics.com Unity wrapper for tracking new user data
/// </summary>

/// <summary> Submit NewUser data on a new user event to the gameanalytics.com servers
///
/// The NewUser data currently submitted are:
/// male/female, birth year, friend count, device and install attribution fields
///
/// male/female: 'M' = male, 'F' = female
/// </summary>
public class GA_User
{
	/// <summary>
	/// Unknown is never sent; only Male and Female add a gender entry.
	/// </summary>
	public enum Gender
	{
		Unknown=0,
		Male=1,
		Female=2,
	}
	
	/// <summary>
	/// Shortest form: only gender, birth year and friend count; every other field is null.
	/// </summary>
	public void NewUser(Gender gender, int? birth_year, int? friend_count)
	{
		CreateNewUser(gender, birth_year, friend_count, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
	}
	
	/// <summary>
	/// Takes device fields and the Android advertising ID; all install attribution fields and
	/// facebookID go through as null.
	/// </summary>
	public void NewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string android_adID)
	{
		CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, null, null, null, null, null, null, null, android_adID);
	}
	
	public void NewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string installPublisher, string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword, string facebookID, string android_adID)
	{
		CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, installPublisher, installSite, installCampaign, installAdgroup, installAd, installKeyword, facebookID, android_adID);
	}
	
	private void CreateNewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string installPublisher, string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword, string facebookID, string android_adID)
	{
		// Values are stored as given types: gender as a char, birth year and friend count as
		// strings, other fields as passed.
		Hashtable sendValues = new Hashtable();
		
		//Gender:
		if(gender == Gender.Male)
		{
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'M');
		}
		else if(gender == Gender.Female)
		{
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'F');
		}
		
		//Birth Year:
		if(birth_year!=null && birth_year!=0)
		{
			// A birth year of 0 counts as missing, so NewUser(Gender.Male, 0, 5) sends gender and
			// friend count only.
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Birth_year], birth_year.ToString());
		}
		
		//Friend Count:
		if(friend_count!=null)
		{
			// Unlike birth year, a friend count of 0 is still sent, as "0".
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count], friend_count.ToString());
		}

		// Empty strings pass these checks and are sent; only null omits a field.
		if(ios_id != null)
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Ios_id], ios_id);
		
		if(android_id != null)
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Android_id], android_id);
		
		if(platform != null)
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Platform], platform);
		
		if(device != null)
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Device], device);
		
		if(os != null)
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Os], os);
		
		if(osVersion != null)
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.OsVersion], osVersion);
		
		if(sdk != null)
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Sdk], sdk);
		
		//Install Attribution Fields
		if(installPublisher != null)
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallPublisher], installPublisher);
		
		if(installSite != null)
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallSite], installSite);
		
		if(installCampaign != null)
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallCampaign], installCampaign);
		
		if(installAdgroup != null)
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAdgroup], installAdgroup);
		
		if(installAd != null)
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAd], installAd);
		
		if(installKeyword != null)
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallKeyword], installKeyword);
		
		if(facebookID != null)
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.FacebookID], facebookID);
		
		if(android_adID != null)
			sendValues.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.AndroidAdID], android_adID);

		//Check to make sure we're sending new data. If not, don't add to queue
		if(sendValues.Count == 0)
		{
			// Example: NewUser(Gender.Unknown, null, null) adds nothing, so this warning is logged
			// and no event reaches GA_Queue.
			GA.LogWarning("GA: No data to send with NewUser event; event will not be added to queue");
			return;
		}
		
		//Queue the new user event:
		GA_Queue.AddItem(sendValues, GA_Submit.CategoryType.GA_User, false);
		
	}
	
}
