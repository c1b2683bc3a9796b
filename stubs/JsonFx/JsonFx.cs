// Stand-in for the JsonFx 1.x JSON library (JsonFx.Json.JsonReader / JsonWriter). It hands on to
// Newtonsoft.Json, keeping what the save files rely on: public fields, enums written as names,
// a field missing from the text keeps the constructor's value, arrays replaced, bad input throws.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx { }

namespace JsonFx.Json
{
	public static class JsonReader
	{
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			Converters = { new StringEnumConverter() },
		};

		public static T Deserialize<T>(string value)
		{
			return JsonConvert.DeserializeObject<T>(value, Settings);
		}
	}

	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonReader.Settings);
		}
	}
}
