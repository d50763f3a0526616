// Stand-in for the SimpleJSON library: a read-only node over System.Text.Json. Trailing commas are
// allowed, numbers may come as strings, and a missing key gives a node that equals null and reads
// as 0 or "".
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true };
			return new JSONNode(JsonDocument.Parse(aJSON, options).RootElement);
		}
	}

	public class JSONNode
	{
		private readonly JsonElement mElement;
		private readonly bool mExists;

		internal JSONNode(JsonElement element)
		{
			mElement = element;
			mExists = true;
		}

		private JSONNode()
		{
		}

		public JSONNode this[string aKey]
		{
			get
			{
				JsonElement value;
				if (mExists && mElement.ValueKind == JsonValueKind.Object && mElement.TryGetProperty(aKey, out value))
				{
					return new JSONNode(value);
				}
				return new JSONNode();
			}
		}

		public JSONNode this[int aIndex]
		{
			get { return aIndex < Count && mElement.ValueKind == JsonValueKind.Array ? new JSONNode(mElement[aIndex]) : new JSONNode(); }
		}

		public int Count
		{
			get
			{
				if (!mExists) return 0;
				if (mElement.ValueKind == JsonValueKind.Array) return mElement.GetArrayLength();
				int count = 0;
				if (mElement.ValueKind == JsonValueKind.Object)
				{
					foreach (JsonProperty property in mElement.EnumerateObject()) count++;
				}
				return count;
			}
		}

		public float AsFloat
		{
			get
			{
				float value;
				return float.TryParse((string)this, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
			}
		}

		public int AsInt
		{
			get { return (int)AsFloat; }
		}

		public static implicit operator string(JSONNode d)
		{
			if (ReferenceEquals(d, null) || !d.mExists) return string.Empty;
			return d.mElement.ValueKind == JsonValueKind.String ? d.mElement.GetString() : d.mElement.GetRawText();
		}

		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null)
			{
				// A key that holds JSON null gives a node that exists, so it does not equal null
				// here, unlike SimpleJSON, whose null node equals null.
				return ReferenceEquals(a, null) || !a.mExists;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}
	}
}
