/*
 * Tracks which social network providers the player has linked and routes connect, disconnect,
 * status and post requests to a per-provider implementation. Each public call on the SNSManager
 * singleton builds a fresh provider object through SNS.Factory from a provider string, so no
 * provider object survives between calls. Facebook calls go straight to the FB SDK, while Twitter
 * calls are forwarded to the ISnsService taken from Sollevik.Service. Successful connects and
 * status checks write into a provider-to-bool dictionary that IsConnected reads, so IsConnected
 * reflects only what this manager has seen since the last ClearProviders.
 */
using Sollevik;
using System.Collections;
using System.Collections.Generic;

namespace App.Util
{
	using Model = Sollevik.Model;
	public class SNSManager : SySingleton<SNSManager>
	{
		#region SNS

		protected abstract class SNS
		{
			#region constructor

			protected SNS ( ) { }

			/// <summary>
			/// The match is exact and case-sensitive, so only "facebook" and "twitter" produce an
			/// object; any other string, including null, returns null.
			/// </summary>
			public static SNS Factory ( string provider )
			{
				switch ( provider )
				{
				case "facebook": return new Facebook ( );
				case "twitter": return new Twitter ( );
				default: return null;
				}
			}

			#endregion

			#region field

			protected ISnsService service = Sollevik.Service.GetService<ISnsService> ( );

			#endregion

			#region SNS types

			public abstract void Connect ( System.Action<Model> onSuccess, System.Action<Error> onError );
			public abstract void Disconnect ( System.Action<Delete> onSuccess, System.Action<Error> onError );
			public abstract void GetInfo ( System.Action<UserSNS> onSuccess, System.Action<Error> onError );
			public abstract void PostMessage ( string message, System.Action<Model> onSuccess, System.Action<Error> onError );

			#endregion
		}

		#region yet another SNS types

		protected class Facebook : SNS
		{
			private System.Action<Model> mOnSuccess;
			private System.Action<Error> mOnError;

			/// <summary>
			/// Sorts the login result into three outcomes: the SDK reported an error, the SDK
			/// returned without a session (treated as a player cancel), or a live session. Both
			/// failure outcomes call the stored error callback with null, and success calls the
			/// stored success callback with null rather than a model.
			/// </summary>
			void LoginCallback ( FBResult result )
			{
				if ( result.Error != null )
				{
					UnityEngine.Debug.LogError ( "FB.Login failed:" + result.Error );
					if ( mOnError != null )
						mOnError ( null );
				}
				else if ( !FB.IsLoggedIn )
				{
					UnityEngine.Debug.LogWarning ( "FB.Login cancelled by Player" );
					if ( mOnError != null )
						mOnError ( null );
				}
				else
				{
					UnityEngine.Debug.Log ( "FB.Login was successful!" );
					if ( mOnSuccess != null )
						mOnSuccess ( null );
				}
			}

			public sealed override void Connect ( System.Action<Model> onSuccess, System.Action<Error> onError )
			{
				// FB.Login hands its callback only an FBResult, so the caller's callbacks are
				// parked in fields for LoginCallback to pick up.
				mOnSuccess = onSuccess;
				mOnError = onError;

				FB.Login ( "public_profile", LoginCallback );
			}

			public sealed override void Disconnect ( System.Action<Delete> onSuccess, System.Action<Error> onError )
			{
				FB.Logout ( );
				onSuccess ( null );
			}

			public sealed override void GetInfo ( System.Action<UserSNS> onSuccess, System.Action<Error> onError )
			{
				// Answers at once from the SDK's session flag, without any network request.
				if ( FB.IsLoggedIn )
					onSuccess ( null );
				else
					onError ( null );
			}

			protected void APICallback ( FBResult result )
			{
				// Checks run in order (error text, then body text, then texture), and the first
				// one present decides what is logged.
				if ( !(string.IsNullOrEmpty ( result.Error )) )
				{
					// エラー時は何がしか表示
					UnityEngine.Debug.LogError ( "Error Response:" + result.Error );
				}
				else if ( !(string.IsNullOrEmpty ( result.Text )) )
				{
					// 処理成功
					UnityEngine.Debug.Log ( "Success Response:" + result.Text );
				}
				else if ( result.Texture != null )
				{
					UnityEngine.Debug.Log ( "Success Response: texture" );
				}
				else
				{
					UnityEngine.Debug.LogWarning ( "Empty Response" );
				}
			}

			public sealed override void PostMessage ( string message, System.Action<Model> onSuccess, System.Action<Error> onError )
			{
				// Sends the current session's token together with the message as parameters of a
				// POST to the Graph API me/feed path.
				var param = new Dictionary<string, string> ( );
				param.Add ( "access_token", FB.AccessToken );
				param.Add ( "message", message );

				FB.API ( "me/feed", global::Facebook.HttpMethod.POST, APICallback, param );
			}
		}
		protected class Twitter : SNS
		{
			public sealed override void Connect ( System.Action<Model> onSuccess, System.Action<Error> onError )
			{
				service.ConnectToTwitter ( onSuccess, onError );
			}

			public sealed override void Disconnect ( System.Action<Delete> onSuccess, System.Action<Error> onError )
			{
				service.DisconnectTwitter ( onSuccess, onError );
			}

			public sealed override void GetInfo ( System.Action<UserSNS> onSuccess, System.Action<Error> onError )
			{
				service.GetTwitterInfo ( onSuccess, onError );
			}

			public sealed override void PostMessage ( string message, System.Action<Model> onSuccess, System.Action<Error> onError )
			{
				service.PostToTwitter ( message, onSuccess, onError );
			}
		}

		#endregion

		#endregion

		#region constructor

		public SNSManager ( ) { }

		#endregion

		/// <summary>
		/// Maps a provider string to its last known state; a missing key means never observed.
		/// </summary>
		Dictionary<string, bool> connectedProviders = new Dictionary<string, bool> ( );

		public void Add ( string provider, System.Action<Model> onSuccess, System.Action<Error> onError )
		{
			SNS.Factory ( provider ).Connect ( (model) =>
			{
				// Recorded before the caller's callback runs, so that callback already sees
				// IsConnected return true; a failed connect leaves the entry unchanged.
				UpdateConnectedProvider ( provider, true );
				onSuccess ( model );
			}, (error) =>
			{
				onError ( error );
			} );
		}

		public void Remove ( string provider, System.Action<Delete> onSuccess, System.Action<Error> onError )
		{
			SNS.Factory ( provider ).Disconnect ( (delete) =>
			{
				UpdateConnectedProvider ( provider, false );
				onSuccess ( delete );
			}, (error) =>
			{
				onError ( error );
			} );
		}

		/// <summary>
		/// Coroutine: it yields one WaitForFixedUpdate per fixed step until either callback sets
		/// done. Unlike Add, a failure here records false. With Facebook the answer arrives
		/// synchronously, so the loop never yields.
		/// </summary>
		public IEnumerator ConnectedProvider ( string provider )
		{
			var done = false;
			SNS.Factory ( provider ).GetInfo ( (model) =>
			{
				UpdateConnectedProvider ( provider, true );
				done = true;
			}, (error) =>
			{
				UpdateConnectedProvider ( provider, false );
				done = true;
			} );

			while ( !(done) )
				yield return new UnityEngine.WaitForFixedUpdate ( );
		}

		public void ClearProviders ( )
		{
			connectedProviders.Clear ( );
		}

		public void PostMessage ( string message, string provider, System.Action<Model> onSuccess, System.Action<Error> onError )
		{
			SNS.Factory ( provider ).PostMessage ( message, onSuccess, onError );
		}

		public bool IsConnected ( string provider )
		{
			bool connected = false;
			// An unknown provider reports false instead of throwing.
			return connectedProviders.TryGetValue ( provider, out connected ) ? connected : false;
		}

		void UpdateConnectedProvider ( string provider, bool connected )
		{
			// Inserts or overwrites, so repeated updates for one provider never add a duplicate
			// key.
			if ( connectedProviders.ContainsKey ( provider ) )
			{
				connectedProviders [ provider ] = connected;
			}
			else
			{
				connectedProviders.Add ( provider, connected );
			}
		}
	}
}
