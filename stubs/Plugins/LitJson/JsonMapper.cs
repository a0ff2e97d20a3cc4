// Replaces LitJson's JsonMapper: reads JSON text into JsonData, the parsing done by System.Text.Json.
using System.Text.Json;

namespace LitJson
{
	public class JsonMapper
	{
		// Malformed text throws, as LitJson's reader does (a JsonException here).
		public static JsonData ToObject(string json)
		{
			// Comments and single-quoted strings fail to parse here, unlike LitJson's reader,
			// which accepts them.
			using (JsonDocument doc = JsonDocument.Parse(json))
				return new JsonData(doc.RootElement.Clone());
		}
	}
}
