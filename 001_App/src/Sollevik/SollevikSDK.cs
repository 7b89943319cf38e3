/*
 * Declares the models the SDK exchanges as JSON, mostly plain property bags whose JsonName
 * attributes give the snake_case or camelCase wire keys. Examples are profiles, balances, currency
 * operations, sessions, push tokens and social posts. A few types carry logic. Error builds a code
 * and message from a local exception, a WWW failure or a WebException response body. MockConfig
 * turns three rates into cumulative thresholds. PermissionRequest maps between a Permission enum
 * and "android.permission." strings. The nested AppProfileModel and CurrencyInfoModel namespaces
 * hold types used as members of AppProfile and CurrencyInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx;
using System.IO;
using System.Security.Cryptography;
using System.Net;
using System;
using Sollevik;


namespace Sollevik
{
	namespace AppProfileModel
	{
		public class Param
		{
			public Param () { }

			[JsonName("key")]
			public string Key { get; set; }

			[JsonName("value")]
			public string Value { get; set; }

			[JsonName("label")]
			public string Label { get; set; }
		}
	}


	public class AgeVerification
	{
		public AgeVerification () { }

		[JsonName("platform")]
		public string Platform { get; set; }

		[JsonName("app_id")]
		public string AppId { get; set; }

		[JsonName("birthmonth")]
		public string Birthmonth { get; set; }

		[JsonName("monthly_total_payment")]
		public int MonthlyTotalPayment { get; set; }
	}


	public class Agreement
	{
		public Agreement () { }

		[JsonName("rev")]
		public int Revision { get; set; }

		[JsonName("type")]
		public string Type { get; set; }

		[JsonName("body")]
		public string Body { get; set; }

		[JsonName("title")]
		public string Title { get; set; }
	}


	public class AppProfile
	{
		public AppProfile () { }

		[JsonName("guid")]
		public string Guid { get; set; }

		[JsonName("app_id")]
		public string AppId { get; set; }

		[JsonName("level")]
		public string Level { get; set; }

		[JsonName("nickname")]
		public string Nickname { get; set; }

		[JsonName("url")]
		public string Url { get; set; }

		[JsonName("avatar_url")]
		public string AvatarUrl { get; set; }

		[JsonName("birthday")]
		public string Birthday { get; set; }

		/// <summary>
		/// Each entry is a key/value pair with a display label, read from the "params" array.
		/// </summary>
		[JsonName("params")]
		public List<AppProfileModel.Param> Params { get; set; }
	}


	public class Balance
	{
		public Balance () { }

		[JsonName("guid")]
		public string Guid { get; set; }

		[JsonName("platform")]
		public string Platform { get; set; }

		[JsonName("app_id")]
		public string AppId { get; set; }

		[JsonName("currency")]
		public int Currency { get; set; }

		[JsonName("paid_currency")]
		public int PaidCurrency { get; set; }

		[JsonName("free_currency")]
		public int FreeCurrency { get; set; }
	}


	namespace CurrencyInfoModel
	{
		public class Currency
		{
			public Currency () { }

			[JsonName ("paid_quantity")]
			public int PaidQuantity { get; set; }

			[JsonName ("free_quantity")]
			public int FreeQuantity { get; set; }
		}


		public class Payment
		{
			public Payment () { }

			[JsonName ("paid_quantity")]
			public int PaidQuantity { get; set; }

			[JsonName ("free_quantity")]
			public int FreeQuantity { get; set; }
		}
	}

	/// <summary>
	/// Groups the operation name with separate currency and payment quantities, each split into
	/// paid and free parts, plus a full Balance object.
	/// </summary>
	public class CurrencyInfo
	{
		public CurrencyInfo () { }

		[JsonName ("operation")]
		public string Operation { get; set; }

		[JsonName ("currency")]
		public CurrencyInfoModel.Currency Currency { get; set; }

		[JsonName ("payment")]
		public CurrencyInfoModel.Payment Payment { get; set; }

		[JsonName ("balance")]
		public Balance Balance { get; set; }
	}


	public class Delete
	{
		public Delete () { }

		[JsonName ("del_date")]
		public string DelDate { get; set; }
	}


	public class Error
	{
		/// <summary>
		/// Code is compared against these values. The exception-based constructors set 99999, which
		/// is not among them, and TIMEOUT is the only negative code.
		/// </summary>
		public const int INVALID_PARAMETERS = 10000;
		public const int INVALID_CREDENTIALS = 10001;
		public const int INVALID_SESSION = 10002;
		public const int INVALID_ACCOUNT_RECOVERY_TOKEN = 10003;
		public const int INVALID_EMAIL_VALIDATION_TOKEN = 10004;
		public const int INVALID_SNS_CREDENTIAL = 10005;
		public const int NOT_FOUND = 10100;
		public const int NOT_LOADED_YET = 10101;
		public const int NOT_AUTHENTICATED = 10102;
		public const int NOT_AUTHORIZED = 10103;
		public const int MISSING_APP_ID_OR_PLATFORM = 10200;
		public const int MISSING_SESSION_ID = 10201;
		public const int MISSING_DEVICE_TOKEN = 10202;
		public const int NOTHING_TO_UPDATE = 10300;
		public const int ALREADY_EXISTS = 10301;
		public const int DUPLICATE_ENTRY = 23000;
		public const int INVALID_RECEIPT = 10401;
		public const int INVALID_PRODUCT = 10402;
		public const int ALREADY_PROCESSED_TRANSACTION = 10403;
		public const int TIMEOUT = -1001;

		public const int SERVICE_NOT_FOUND = 20000;
		public const int METHOD_NOT_FOUND = 20001;
		public const int INVALID_MODEL = 20003;

		public Error () {}

		/// <summary>
		/// Unlike the code/message constructors, this one leaves Payload null.
		/// </summary>
		public Error (System.Exception e) {
			this.Code = 99999;
			this.Message = e.Message;
		}

		/// <summary>
		/// Payload starts as an empty Hashtable, so readers of an error built here do not meet
		/// null.
		/// </summary>
		public Error (int code, string message) {
			this.Code = code;
			this.Message = message;
			this.Payload = new System.Collections.Hashtable ();
		}

		public Error (int code, string message, System.Collections.Hashtable payload) {
			this.Code = code;
			this.Message = message;
			this.Payload = payload;
		}

		/// <summary>
		/// Expects error text that starts with a three-digit number and one separator character.
		/// For "404 Not Found", Code becomes 404 and Message becomes "Not Found". If the first
		/// three characters do not parse, Code stays 0 and Message keeps the whole text. Text of
		/// five characters or fewer skips this step and leaves Payload null.
		/// </summary>
		public Error (WWW www)
		{
			this.Message = www.error;
			if (www.error.Length > 5) {
				int err;
				bool isTrue = int.TryParse (www.error.Substring (0, 3), out err);
				if (isTrue) {
					this.Code = err;
					this.Message = www.error.Substring (4).TrimEnd ();	//改行され引数で使われていたので、改行はここで削除
				}
				this.Payload = new System.Collections.Hashtable ();
			}
		}

		/// <summary>
		/// Reads the HTTP response body and expects JSON of the form
		/// {"error":{code,message,payload}}, unwrapped through InnerError. Any failure along the
		/// way jumps to the catch. That covers a missing response, an unreadable stream, JSON that
		/// does not match, or a missing "error" member. The catch sets Code to 99999 and Message to
		/// that exception's text, leaving Payload null.
		/// </summary>
		public Error (WebException e) {
			try {
				using (var stream = e.Response.GetResponseStream()) {
					using (var reader = new StreamReader (stream)) {
						var txt = reader.ReadToEnd ();
						Debug.Log("Error:" + txt);
						InnerError ierr = JsonReader.Deserialize<InnerError>(txt);
						this.Code = ierr.err.Code;
						this.Message = ierr.err.Message;
						this.Payload = ierr.err.Payload;
					}
				}
			} catch (Exception ee) {
				this.Code = 99999;
				this.Message = ee.Message;
			}
		}

		[JsonName("code")]
		public int Code { get; set; }

		[JsonName("message")]
		public string Message { get; set; }

		[JsonName("payload")]
		public System.Collections.Hashtable Payload { get; set; }


		/// <summary>
		/// Mirrors the outer envelope of the server error body so the nested "error" object can be
		/// deserialized straight into an Error.
		/// </summary>
		class InnerError
		{
			[JsonName("error")]
			public Sollevik.Error err;
		}
	}


	public class Friend
	{
		public Friend () { }

		[JsonName("guid")]
		public string Guid { get; set; }

		[JsonName("friend_guid")]
		public string FriendGuid { get; set; }

		[JsonName("apps")]
		public Dictionary<string, object> Apps { get; set; }

		[JsonName("externals")]
		public Dictionary<string, object> Externals { get; set; }
	}


	public class InheritCode
	{
		public InheritCode () { }

		[JsonName("guid")]
		public string Guid { get; set; }

		[JsonName("app_id")]
		public string AppId { get; set; }

		[JsonName("code")]
		public string Code { get; set; }

		[JsonName("is_available")]
		public bool Available { get; set; }
	}


	public class MockConfig
	{
		public MockConfig () { }

		[JsonName("applicationErrorRate")]
		public float ApplicationErrorRate { get; set; }

		[JsonName("networkErrorRate")]
		public float NetworkErrorRate { get; set; }

		[JsonName("userCancelRate")]
		public float UserCancelRate { get; set; }

		/// <summary>
		/// True only when all three rates are exactly zero.
		/// </summary>
		public bool IsNull ()
		{
			return
				this.ApplicationErrorRate == 0 &&
				this.NetworkErrorRate == 0 &&
				this.UserCancelRate == 0;
		}

		/// <summary>
		/// The steps are running sums, so the rates form consecutive bands. With rates 10, 20 and
		/// 5, the steps are 10, 30 and 35.
		/// </summary>
		public float Step1 { get { return this.ApplicationErrorRate; } }
		public float Step2 { get { return this.ApplicationErrorRate + this.NetworkErrorRate; } }
		public float Step3 { get { return this.ApplicationErrorRate + this.NetworkErrorRate + this.UserCancelRate; } }

		/// <summary>
		/// Adds 100 for each positive rate instead of summing the rates. With rates 10, 0 and 5
		/// this gives 200, and zero or negative rates add nothing.
		/// </summary>
		public float TotalRate {
			get {
				float rate = 0;
				if (this.ApplicationErrorRate > 0) { rate += 100; }
				if (this.NetworkErrorRate > 0) { rate += 100; }
				if (this.UserCancelRate > 0) { rate += 100; }

				return rate;
			}
		}
	}


	public class Model
	{
		public Model () { }
	}


	/// <summary>
	/// TotalCount is read from "total_count" separately from List, so it need not equal
	/// List.Length.
	/// </summary>
	public class ModelList<T>
	{
		public ModelList () { }

		[JsonName("list")]
		public T[] List { get; set; }

		[JsonName("total_count")]
		public int TotalCount { get; set; }
	}


	public class PermissionRequest
	{
		/// <summary>
		/// This string and result are the serialized form. The enum view below is derived from
		/// permissionStr.
		/// </summary>
		[JsonName("permission")]
		public string permissionStr;

		[JsonName("result")]
		public bool result;

		Permission _permission = 0;

		public PermissionRequest(Permission p, bool r) {
			_permission = p;
			// Builds the string from the enum member name, so a member named X becomes
			// "android.permission.X".
			permissionStr = "android.permission." + _permission.ToString();
			result = r;
		}

		public PermissionRequest() {
		}

		public Permission permission
		{
			get {
				// Covers the default-constructed case, where nothing has been set or deserialized.
				if (permissionStr == null && _permission == Permission.NONE) {
					return Permission.NONE;
				}
				try {
					// Substring(19) drops the 19-character "android.permission." prefix, and
					// Enum.Parse matches the remainder against the member names, case-sensitively.
					// Each read parses again and caches the result in _permission.
					_permission = (Permission)System.Enum.Parse(typeof(Permission), permissionStr.Substring(19) );
				}
				catch (Exception){
					return Permission.NONE;
				}
				return _permission;
			}
			set {
				// NONE clears the string and leaves _permission unchanged. The getter still yields
				// NONE because parsing a null string fails.
				if (value == Permission.NONE) {
					permissionStr = null;
				}
				else {
					permissionStr = "android.permission." + value;
					_permission = value;
				}
			}
		}

		/// <summary>
		/// Wraps each permission with result true, in input order. An empty array gives an empty
		/// array.
		/// </summary>
		public static PermissionRequest[] makeResults(Permission[] permissions)
		{
			var resultList = new List<PermissionRequest>();
			foreach (var item in permissions) {
				PermissionRequest request = new PermissionRequest(item, true);
				resultList.Add (request);
			}

			return resultList.ToArray();
		}
	}


	public class Product
	{
		public Product () { }

		[JsonName("product_id")]
		public string ProductId { get; set; }

		[JsonName("name")]
		public string Name { get; set; }

		[JsonName("type")]
		public string Type { get; set; }

		[JsonName("payment")]
		public int Payment { get; set; }

		[JsonName("currency")]
		public int Currency { get; set; }
	}


	public class PushToken
	{
		public PushToken () { }

		[JsonName("uiid")]
		public string Uiid { get; set; }

		[JsonName("guid")]
		public string Guid { get; set; }

		[JsonName("platform")]
		public string Platform { get; set; }

		[JsonName("token")]
		public string Token { get; set; }

		[JsonName("ins_date")]
		public string InsDate { get; set; }

		[JsonName("last_mod_date")]
		public string LastModDate { get; set; }
	}


	public class RmsResult
	{
		public RmsResult () { }

		[JsonName("result")]
		public bool Result { get; set; }
	}


	public class PostFacebook
	{
		/// <summary>
		/// Every field is a string sent under its own name. The full constructor assigns the fields
		/// in the same order as its parameters.
		/// </summary>
		[JsonName("message")]
		public string message;
		[JsonName("link")]
		public string link;
		[JsonName("picture")]
		public string picture;
		[JsonName("name")]
		public string name;
		[JsonName("caption")]
		public string caption;
		[JsonName("description")]
		public string description;
		[JsonName("actions")]
		public string actions;
		[JsonName("place")]
		public string place;
		[JsonName("tags")]
		public string tags;
		[JsonName("privacy")]
		public string privacy;
		[JsonName("objectAttachment")]
		public string objectAttachment;

		public PostFacebook (string message, string link, string picture, string name, string caption,
				string description, string actions, string place, string tags, string privacy,
				string objectAttachment)
		{
			this.message = message;
			this.link = link;
			this.picture = picture;
			this.name = name;
			this.caption = caption;
			this.description = description;
			this.actions = actions;
			this.place = place;
			this.tags = tags;
			this.privacy = privacy;
			this.objectAttachment = objectAttachment;
		}

		public PostFacebook(){}
	}


	public class PostTwitter
	{
		/// <summary>
		/// Coordinates and flags are also strings here, so any number or bool formatting is left to
		/// the caller.
		/// </summary>
		[JsonName("status")]
		public string status;
		[JsonName("inReplyId")]
		public string inReplyId;
		[JsonName("possiblySensitive")]
		public string possiblySensitive;
		[JsonName("lat")]
		public string lat;
		[JsonName("lng")]
		public string lng;
		[JsonName("placeId")]
		public string placeId;
		[JsonName("displayCoordinates")]
		public string displayCoordinates;
		[JsonName("trimUser")]
		public string trimUser;
		[JsonName("mediaIds")]
		public string mediaIds;

		public PostTwitter (string status, string inReplyId, string possiblySensitive, string lat,
				string lng, string placeId, string displayCoordinates, string trimUser, string mediaIds)
		{
			this.status = status;
			this.inReplyId = inReplyId;
			this.possiblySensitive = possiblySensitive;
			this.lat = lat;
			this.lng = lng;
			this.placeId = placeId;
			this.displayCoordinates = displayCoordinates;
			this.trimUser = trimUser;
			this.mediaIds = mediaIds;
		}

		public PostTwitter(){}
	}


	/// <summary>
	/// Model declares no members, so Session adds only the fields listed below.
	/// </summary>
	public class Session : Model {
		public Session () {
		}

		[JsonName("session_id")]
		public string SessionId { get; set; }

		[JsonName("guid")]
		public string Guid { get; set; }

		[JsonName("app_id")]
		public string AppId { get; set; }

		[JsonName("platform")]
		public string Platform { get; set; }

		[JsonName("exp_date")]
		public string ExpDate { get; set; }

		[JsonName("store")]
		public string Store { get; set; }

		[JsonName("lang")]
		public string Lang { get; set; }

		[JsonName("store_app_id")]
		public string StoreAppId { get; set; }

		[JsonName("store_key")]
		public string StoreKey { get; set; }

		[JsonName("country")]
		public string Country { get; set; }

		[JsonName("reset_token")]
		public string ResetToken { get; set; }
	}
}
