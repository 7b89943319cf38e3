/*
 * Downloads the avatar master list and indexes it by item id for lookup. The dictionary starts
 * empty and is rebuilt only after a successful response. Until RequestAvatarMaster has finished,
 * getAvatarData returns null.
 */
using System.Collections;
using System.Collections.Generic;

using Sy;
using App.Model;
using App.Model.Master;


namespace App.Service
{
	public class AvatarMasterService
	{
		protected List<App.Model.Master.AvatarMaster> m_ListAvatarMaster = new List<App.Model.Master.AvatarMaster>();
		protected Dictionary<int, App.Model.Master.AvatarMaster> m_DicAvatarMaster = new Dictionary< int, App.Model.Master.AvatarMaster>();

		protected class ResponseAvatarMaster {
			public List<App.Model.Master.AvatarMaster> avatar;
		}
		
		/// <summary>
		/// アバターマスター.
		/// </summary>
		public IEnumerator RequestAvatarMaster() {
			// An entry stays on the shared wait queue while the request runs and is removed once
			// it finishes, whether or not a result came back.
			AppInitialize.apiWaitQueue.Enqueue("1"); // avatar

			string url = "/master/avatar";
			HttpClient client = new HttpClient ();
			yield return client.Execute( url, null );
			AppInitialize.apiWaitQueue.Dequeue();
			
			ResponseAvatarMaster response = client.GetResult<ResponseAvatarMaster>();
			if( response != null ) {
				 // A null response leaves the earlier list and dictionary unchanged.
				 this.m_ListAvatarMaster = response.avatar;
				resettingAvatarMasterDictionary();
			} else {
				yield break;
			}
		}
		
		/// <summary>
		/// リストから辞書のデータを作りなおす.
		/// </summary>
		public void resettingAvatarMasterDictionary(){
			this.m_DicAvatarMaster = new Dictionary< int, App.Model.Master.AvatarMaster>(); 
			foreach( App.Model.Master.AvatarMaster con in this.m_ListAvatarMaster)
			{
				// Dictionary.Add throws ArgumentException if two entries share an item_id.
				this.m_DicAvatarMaster.Add (con.item_id, con);
			}
		}
		
		/// <summary>
		/// 指定avatar_idのアバターデータ
		/// 指定したavatar_idがなければnull
		/// </summary>
		/// <returns>The avatar data.</returns>
		/// <param name="avatar_id">Avatar_id.</param>
		public AvatarMaster getAvatarData( int avatar_id ){
			// The avatar_id argument is matched against the item_id keys.
			if( this.m_DicAvatarMaster.ContainsKey(avatar_id) ) {
				return this.m_DicAvatarMaster [avatar_id];
			} else {
				return null;
			}
		}
	}
}
