/*
 * Fetches the top screen's logo image URL into logoImageUrl, which stays unchanged when no
 * response is parsed.
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

using App.Model;

namespace App.Service
{
	public class TopService : ServiceBase
	{
		protected class ResponseLogo
		{
			public string image_url;
		}

		public string logoImageUrl { get; private set; }
		public TopService()
		{
		}

		public IEnumerator RequestLogo()
		{
			HttpClient client = new HttpClient();
			yield return client.Execute("/top/logo");
			
			ResponseLogo response = client.GetResult<ResponseLogo>();
			if (response == null)
			{
				yield break;
			}

			logoImageUrl = response.image_url;
		}
	}
}
