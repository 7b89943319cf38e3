/*
 * Holds the SDK settings as properties, each bound to a camelCase JSON key through JsonName, and
 * offers two copies of them: a flat string dictionary and a field-by-field clone. The constructor
 * sets UseKinesis to true. Every other property keeps its type default until it is assigned or
 * deserialized.
 */
using System.Collections.Generic;
using JsonFx;

public class SdkConfig : System.ICloneable {
	public SdkConfig () {
		UseKinesis = true;
	}

	[JsonName("version")]
	public string Version { get; set; }

	[JsonName("applicationId")]
	public string ApplicationId { get; set; }

	[JsonName("store")]
	public string Store { get; set; }

	[JsonName("providerId")]
	public string ProviderId { get; set; }

	[JsonName("useKinesis")]
	public bool UseKinesis { get; set; }

	[JsonName("bridgeMode")]
	public string BridgeMode { get; set; }

	[JsonName("region")]
	public string Region { get; set; }

	[JsonName("apiKey")]
	public string ApiKey { get; set; }

	[JsonName("urlScheme")]
	public string UrlScheme { get; set; }

	[JsonName("gcmSenderId")]
	public string GcmSenderId { get; set; }

	[JsonName("gcmApiKey")]
	public string GcmApiKey { get; set; }

	[JsonName("encrypted")]
	public bool Encrypted { get; set; }

	/// <summary>
	/// Keys match the JsonName keys except that gcm and encrypted entries sit in a different order.
	/// Bools go through ToLower, so Encrypted = false is stored as "false", not the "False" that
	/// bool.ToString gives. A null string property is stored as a null value, not left out. Add
	/// throws on a repeated key, so adding a key twice here would fail at run time.
	/// </summary>
	public Dictionary<string, string> ToDictionary () {
		Dictionary<string, string> dump = new Dictionary<string, string>();
		dump.Add ("version", this.Version);
		dump.Add ("applicationId", this.ApplicationId);
		dump.Add ("store", this.Store);
		dump.Add ("useKinesis", this.UseKinesis.ToString().ToLower());
		dump.Add ("providerId", this.ProviderId);
		dump.Add ("bridgeMode", this.BridgeMode);
		dump.Add ("region", this.Region);
		dump.Add ("apiKey", this.ApiKey);
		dump.Add ("urlScheme", this.UrlScheme);
		dump.Add ("gcmSenderId", this.GcmSenderId);
		dump.Add ("gcmApiKey", this.GcmApiKey);
		dump.Add ("encrypted", this.Encrypted.ToString().ToLower());

		return dump;
	}

	/// <summary>
	/// Copies every property one by one, so any new property must be added here as well as in
	/// ToDictionary. Strings are immutable, so sharing their references is enough. The result is
	/// typed object for ICloneable, and callers cast it back to SdkConfig.
	/// </summary>
	public object Clone () {
		SdkConfig newConfig = new SdkConfig ();
		newConfig.Version = this.Version;
		newConfig.ApplicationId = this.ApplicationId;
		newConfig.Store = this.Store;
		newConfig.UseKinesis = this.UseKinesis;
		newConfig.ProviderId = this.ProviderId;
		newConfig.BridgeMode = this.BridgeMode;
		newConfig.Region = this.Region;
		newConfig.ApiKey = this.ApiKey;
		newConfig.UrlScheme = this.UrlScheme;
		newConfig.GcmSenderId = this.GcmSenderId;
		newConfig.GcmApiKey = this.GcmApiKey;
		newConfig.Encrypted = this.Encrypted;

		return newConfig;
	}
}
