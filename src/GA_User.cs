using System.Collections;
using UnityEngine;

public class GA_User {

	#if !UNITY_WEBGL && !UNITY_WSA
	public enum Gender {
		Unknown = 0, // Unknown set by gender = 0 or no gender set.
		Male = 1,	
		Female = 2
	}

	public void NewUser(Gender gender, int? birth_year, int? friend_count) {
		CreateNewUser(gender, birth_year, friend_count, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
	}

	public void NewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string android_adID) {
		CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, null, null, null, null, null, null, null, android_adID);
	}

	public void NewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string installPublisher, string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword, string facebookID, string android_adID) {
		CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, installPublisher, installSite, installCampaign, installAdgroup, installAd, installKeyword, facebookID, android_adID);
	}



	private void CreateNewUser(	Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, string platform, string device, string os, string osVersion, string sdk, string installPublisher,
	                            string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword, string facebookID, string android_adID) {


		Hashtable fields = new Hashtable();

		//include gender
		if (gender == Gender.Male) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'M');
		} else if (gender == Gender.Female) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'F');
		}

		//include birth year
		if (birth_year.HasValue && birth_year.Value !=0) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Birth_year], birth_year.ToString());
		}

		//include friend count
		if (friend_count.HasValue) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count], friend_count.ToString());
		}

		//include ios ID
		if (ios_id != null) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Ios_id], ios_id);
		}

		//include android ID
		if (android_id != null) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Android_id], android_id);
		}

		//include platform
		if (platform != null) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Platform], platform);
		}

		//include device
		if (device != null) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Device], device);
		}

		//include os
		if (os != null) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Os], os);
		}

		//include osVersion
		if (osVersion != null) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.OsVersion], osVersion);
		}

		//include sdk
		if (sdk != null) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Sdk], sdk);
		}

		//include installPublisher
		if (installPublisher != null) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallPublisher], installPublisher);
		}

		//include installSite
		if (installSite != null) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallSite], installSite);
		}

		//include installCampaign
		if (installCampaign != null) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallCampaign], installCampaign);
		}

		//include installAdgroup
		if (installAdgroup != null) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAdgroup], installAdgroup);
		}

		//include installAd
		if (installAd != null) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAd], installAd);
		}

		//include installKeyword
		if (installKeyword != null) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallKeyword], installKeyword);
		}

		//include facebookID
		if (facebookID != null) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.FacebookID], facebookID);
		}

		//include android_adID
		if (android_adID != null) {
			fields.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.AndroidAdID], android_adID);
		}



		//must contain one field
		if(fields.Count == 0) {
			GA.LogWarning("GA: No data to send with NewUser event; event will not be added to queue");
			return;
		}

		GA_Queue.AddItem(fields, GA_Submit.CategoryType.GA_User, false);

	}
	#endif

}
