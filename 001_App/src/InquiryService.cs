/*
 * Loads inquiry entries keyed by string from the inquiry endpoint and keeps them on a static
 * shared instance, which readers use through InquiryList.
 */
using System.Collections;
using System.Collections.Generic;
using App;
using App.Model;
using App.Service;
using UnityEngine;

public class InquiryService : ServiceBase
{
    public static InquiryService instance = new InquiryService();

    protected Dictionary<string, Inquiry> inquiryList = new Dictionary<string, Inquiry>();
	public Dictionary<string, Inquiry> InquiryList {
		get {
			return inquiryList;
		}
	}
	public IEnumerator RequestLoad()
	{
		// Loaded entries stop a reload. A failed call stores an empty dictionary, so the next call
		// tries again.
		if (inquiryList.Count != 0) {
			yield break;
		}
		HttpClient client = new HttpClient();
        string url = ServerConfig.ServerApiUrl + "/inquiry";
		yield return client.Execute(url);
		var response = client.GetResult<ResponseList>();
        inquiryList = (response == null)? new Dictionary<string, Inquiry>() : response.list;
	}
	#region Protected Helper Classes
	protected class ResponseList
	{
        public Dictionary<string, Inquiry> list;
	}
	#endregion Protected Helper Class
}
