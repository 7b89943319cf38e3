// Stand-in for the JsonFx plug-in: JsonReader and JsonWriter hand the work to Newtonsoft.Json, honouring [JsonName].
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonFx
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class JsonNameAttribute : Attribute
	{
		public JsonNameAttribute(string jsonName)
		{
			Name = jsonName;
		}

		public string Name { get; private set; }
	}

	public class JsonDeserializationException : Exception
	{
		public JsonDeserializationException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	public static class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			try {
				return JsonConvert.DeserializeObject<T>(value, JsonFxSettings.Reading);
			} catch (JsonException e) {
				throw new JsonDeserializationException(e.Message, e);
			}
		}
	}

	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonFxSettings.Writing);
		}
	}

	static class JsonFxSettings
	{
		public static readonly JsonSerializerSettings Writing = new JsonSerializerSettings {
			ContractResolver = new JsonFxContractResolver(),
			Converters = { new StringEnumConverter(), new PlainValueConverter() },
		};

		// A null leaves the member as it is, where Newtonsoft would refuse it for a number or a bool.
		public static readonly JsonSerializerSettings Reading = new JsonSerializerSettings {
			ContractResolver = new JsonFxContractResolver(),
			Converters = { new StringEnumConverter(), new PlainValueConverter() },
			NullValueHandling = NullValueHandling.Ignore,
		};
	}

	// Public fields and public read-write properties, named by [JsonName] where it is given, as JsonFx maps them.
	class JsonFxContractResolver : DefaultContractResolver
	{
		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			var name = member.GetCustomAttribute<JsonNameAttribute>(true);
			if (name != null && !string.IsNullOrEmpty(name.Name)) {
				property.PropertyName = name.Name;
			}
			var info = member as PropertyInfo;
			if (info != null) {
				property.Ignored = info.GetSetMethod(true) == null;
				property.Writable = !property.Ignored;
			}
			return property;
		}
	}

	// Untyped values come back as JsonFx gives them: objects as Dictionary<string, object>, arrays as object[],
	// whole numbers as int (long when too big), other numbers as double; a Hashtable or ArrayList holds such values.
	class PlainValueConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(object) || objectType == typeof(Hashtable) || objectType == typeof(IDictionary)
				|| objectType == typeof(ArrayList) || objectType == typeof(IList);
		}

		public override bool CanWrite { get { return false; } }

		public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			object value = Plain(JToken.Load(reader));
			if (objectType == typeof(Hashtable) && value is Dictionary<string, object>) {
				return new Hashtable((Dictionary<string, object>)value);
			}
			if (objectType == typeof(ArrayList) && value is object[]) {
				return new ArrayList((object[])value);
			}
			return value;
		}

		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		static object Plain(JToken token)
		{
			switch (token.Type) {
			case JTokenType.Object:
				var dict = new Dictionary<string, object>();
				foreach (var pair in (JObject)token) {
					dict[pair.Key] = Plain(pair.Value);
				}
				return dict;
			case JTokenType.Array:
				var array = (JArray)token;
				var items = new object[array.Count];
				for (int i = 0; i < items.Length; i++) {
					items[i] = Plain(array[i]);
				}
				return items;
			case JTokenType.Integer:
				long n = token.Value<long>();
				if (n >= int.MinValue && n <= int.MaxValue) {
					return (int)n;
				}
				return n;
			case JTokenType.Float:
				return token.Value<double>();
			case JTokenType.Null:
			case JTokenType.Undefined:
				return null;
			default:
				return ((JValue)token).Value;
			}
		}
	}
}
