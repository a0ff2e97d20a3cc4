// Replaces LitJson's JsonData: a parsed JSON value (object, array, string, number, boolean or null).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace LitJson
{
	public class JsonData
	{
		readonly JsonElement element;

		internal JsonData(JsonElement element)
		{
			this.element = element;
		}

		public bool IsObject { get { return element.ValueKind == JsonValueKind.Object; } }
		public bool IsString { get { return element.ValueKind == JsonValueKind.String; } }

		// A member of an object; KeyNotFoundException when it has none, InvalidOperationException when not an object.
		public JsonData this[string prop_name]
		{
			get
			{
				if (!IsObject) throw new InvalidOperationException("Instance of JsonData is not a dictionary");
				JsonElement value;
				if (!element.TryGetProperty(prop_name, out value))
					throw new KeyNotFoundException("The given key '" + prop_name + "' was not present in the dictionary.");
				return new JsonData(value);
			}
		}

		public static explicit operator string(JsonData data)
		{
			if (!data.IsString) throw new InvalidCastException("Instance of JsonData doesn't hold a string");
			return data.element.GetString();
		}

		public override string ToString()
		{
			return IsString ? element.GetString() : element.GetRawText();
		}
	}
}
