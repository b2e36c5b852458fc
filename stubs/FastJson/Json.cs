// Stand-in for FastJson: FastJson.Json (the JSON the NCMB files alias), handing on to the MiniJSON stand-in.
namespace FastJson
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return MiniJSON.Json.Deserialize(json);
		}

		public static string Serialize(object obj)
		{
			return MiniJSON.Json.Serialize(obj);
		}
	}
}
