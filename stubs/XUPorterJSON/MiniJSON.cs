// Stand-in for XUPorter's JSON: XUPorterJSON.MiniJSON (jsonEncode/jsonDecode), handing on to the MiniJSON stand-in.
namespace XUPorterJSON
{
	public static class MiniJSON
	{
		public static string jsonEncode(object json)
		{
			return global::MiniJSON.Json.Serialize(json);
		}

		public static object jsonDecode(string json)
		{
			return global::MiniJSON.Json.Deserialize(json);
		}
	}
}
