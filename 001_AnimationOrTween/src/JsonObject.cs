/*
 * Holds a deserialized JSON root and reads or writes its top-level keys as typed values.
 * GetDictionary lazily casts the root to Dictionary<string, object> and caches that view in
 * dictJson. Every keyed getter and setter goes through that view. GetInt also caches parsed ints
 * in get_int, which SetInt fills and SetFloat and SetString clear per key. Init resets both
 * caches, so it must run whenever the root is replaced. Missing keys give defaults such as 0,
 * false, an empty string or an empty list, but a value that fails to parse makes the parse call
 * throw.
 */
using System.Collections.Generic;

public class JsonObject
{	
	protected object json;
	/// <summary>
	/// This caches the root cast as a dictionary. It stays null until GetDictionary runs, and Init
	/// resets it.
	/// </summary>
	Dictionary<string, object> dictJson = null;
	/// <summary>
	/// This maps keys to ints already parsed by GetInt or written by SetInt, so repeated reads skip
	/// parsing.
	/// </summary>
	Dictionary<string, int> get_int = new Dictionary<string, int>();
	
	public JsonObject() 
	{
		// With no input, the root is a dictionary holding only status set to false.
		SetJson(MiniJSON.Json.Deserialize("{\"status\":false}"));
	}
	
	public JsonObject(string json_text)
	{
		SetJson(MiniJSON.Json.Deserialize(json_text));
	}
	
	public JsonObject(object json)
	{
		SetJson(json);
	}
	
	public static string JsonEncode(object json)
	{
		return MiniJSON.Json.Serialize(json);
	}
	
	public static object JsonDecode(string jsonString)
	{
		return MiniJSON.Json.Deserialize(jsonString);
	}
	
	protected void Init(object json)
	{
        this.json = json;
        dictJson = null;
        get_int.Clear();
	}
	
	public void SetJson(string json_text)
	{
        try
        {
		    Init(MiniJSON.Json.Deserialize(json_text));        
        }
        catch
        {
            // If deserialization throws, the object falls back to the same status-false root the
            // parameterless constructor builds.
            Init(MiniJSON.Json.Deserialize("{\"status\":false}"));            
        }
	}
	
	public void SetJson(object json)
	{
		Init(json);
	}
    
	public object GetJson()
	{
		return json;
	}
    
	public string GetJsonString()
	{
		return MiniJSON.Json.Serialize(json);
	}

	//DictionaryをMiniJsonから取ってくる
	public Dictionary<string,object> GetDictionary()
	{
		if(json == null){
            // A null root is replaced by an empty dictionary, so setters can start from nothing.
            json = new Dictionary<string, object>();
		}
		if (dictJson == null) {
			// If the root is a list or a scalar, the cast gives null, and this method returns
			// null.
			dictJson = json as Dictionary<string, object>;
		}
		return dictJson;
	}
	
	//ListをMiniJsonから取ってくる
	public List<object> GetList()
	{
		return json as List<object>;
	}
	
	//キー指定でDictionaryを取ってくる
	public Dictionary<string,object> GetDictionary(string key)
	{
		Dictionary<string, object> dict = GetDictionary();
		object obj = null;
		if( dict.TryGetValue(key, out obj) ) {
			// If the key exists but its value is not a dictionary, this returns null, not an empty
			// dictionary.
			return obj as Dictionary<string, object>;
		}
		return new Dictionary<string, object>();
	}
	
	//キー指定でListを取ってくる
	public List<object> GetList(string key)
	{		
		Dictionary<string, object> dict = GetDictionary();
		if (dict == null) {
			return new List<object>();
		}
		object obj = null;
		if( dict.TryGetValue(key, out obj) ) {
			return obj as List<object>;
		}
		return new List<object>();
	}

	public List<int> GetListToInt(string key)
	{
		List<object> v = GetList(key);
		List<int> retList = new List<int>();
		foreach (object o in v) {
			// Each element is parsed from its text. A stored 5 gives "5" and then 5, but a value
			// like 1.5 makes int.Parse throw.
			retList.Add( int.Parse( o.ToString() ) );
		}
		return retList;
	}
	
	public List<string> GetListToString(string key)
	{
		List<object> v = GetList(key);
		List<string> retList = new List<string>();
		foreach (object o in v) {
			retList.Add( o.ToString() );
		}
		return retList;
	}
	
	//キー指定でint値を返す
	public int GetInt(string key)
	{
		int c = 0;
		// A cached value wins even if the dictionary was edited directly, without going through
		// SetInt.
		if (get_int.TryGetValue(key, out c)) {
			
			return c;
		}
		Dictionary<string,object> dict = GetDictionary();
		object v = null;
		if(dict.TryGetValue(key , out v)){
			string sv = v.ToString();
			// A present but empty value returns 0 and is not cached.
			if(!string.IsNullOrEmpty(sv)){
				c = int.Parse(sv);
				get_int[key] = c;
				return c;
			}
		}
		return 0;
	}
	public bool CheckKey(string key)
	{
		Dictionary<string,object> dict = GetDictionary();
		return (dict.ContainsKey(key));
	}
	
	//float型を返す
	public float GetFloat(string key){
		Dictionary<string,object> dict = GetDictionary();
		object v = null;
		if( dict.TryGetValue(key , out v) ){
			return float.Parse(v.ToString());
		}
		return 0f;
	}
	
	//bool型を返す
	public bool GetBool(string key){
		Dictionary<string,object> dict = GetDictionary();
		object v = null;
		// A missing key gives false. A present value must read as "True" or "False", or bool.Parse
		// throws.
		return (dict.TryGetValue(key , out v) && bool.Parse(v.ToString()));
	}
	
	//string型を返す
	public string GetString(string key)
	{
		Dictionary<string,object> dict = GetDictionary();
		object v = null;
		
		if( dict.TryGetValue(key , out v) ){
			// Only real strings come through. A numeric value fails the as-cast and yields an
			// empty string.
			string sv = v as string;
			if( string.IsNullOrEmpty( sv ) ) {
				return string.Empty;
			} else {
				return sv;
			}
			
		}
		return string.Empty;
	}
	
	//object型を返す object
	public object GetObject(){
		return json;
	}
	
	//キー情報でobject型を返す object
	public object GetObject(string key){
		Dictionary<string,object> dict = GetDictionary();
		object v = null;
		if( dict.TryGetValue(key , out v) ){
			return v;
		}
		return null;		
	}
	
	//int値を格納する
	public void SetInt(string key, int value)
	{
		Dictionary<string, object> dict = GetDictionary();
		CustomDictionary.AddOrReplase<string, object>(dict, key, value);
		// Keeping the cache in step lets the next GetInt return this value without parsing.
		get_int[key] = value;
		json = dict;
	}

	//float値を格納する
	public void SetFloat(string key,float value){
		// Removing the cached int stops GetInt from returning a value that this key no longer
		// holds.
		get_int.Remove(key);
		Dictionary<string,object> dict = GetDictionary();	
		CustomDictionary.AddOrReplase<string,object>(dict ,key , value);
		json = dict;
	}
	//bool値を格納する
	public void SetBool(string key,bool value){
		Dictionary<string,object> dict = GetDictionary();	
		CustomDictionary.AddOrReplase<string,object>(dict ,key , value);
		json = dict;
	}
	public void SetString(string key , string value){
		get_int.Remove(key);
		Dictionary<string,object> dict = GetDictionary();	
		CustomDictionary.AddOrReplase<string,object>(dict ,key, value);
		json = dict;
	}
}
