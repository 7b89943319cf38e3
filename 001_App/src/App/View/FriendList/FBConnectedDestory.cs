/*
 * Destroys its GameObject once examination mode is on or the own user is Facebook-connected.
 */
using UnityEngine;
using Sy;
namespace App.View.FriendList {
	public class FBConnectedDestory : MonoBehaviour {
		
		void FixedUpdate () {
			//FB連携したら自分消える
			if (SyServerConfig.IsExamination || Global.UserService.OwnUser.IsConnectedFacebook())
			{
				Destroy(gameObject);
			}
		}
	}
}
