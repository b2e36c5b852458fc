/*
 * Wraps whatever MiniJSON.Json.Deserialize returns so callers can walk it by index, key, count and
 * enumeration. Each indexer access or enumeration step wraps the child value in a new JsonNode,
 * and no node is cached. Get<T> hands back the raw value by a plain cast. Dispose only clears the
 * wrapped reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Jsonノード
/// </summary>
public class JsonNode : IDisposable, IEnumerable, IEnumerable<JsonNode> {
    /// <summary>
    /// The parsed value this node stands for; it may be a list, a dictionary, a scalar or null.
    /// </summary>
    private object obj;

    public JsonNode(object obj) {
        this.obj = obj;
    }
	
	/// <summary>
	/// The non-generic enumerator delegates to the generic one, so both yield the same nodes.
	/// </summary>
	IEnumerator IEnumerable.GetEnumerator(){
		return GetEnumerator();
	}
	
    public void Dispose() {
        obj = null;
    }

    /// <summary>
    /// JSON文字列からJsonNodeを生成します。
    /// </summary>
    /// <param name="json"></param>
    public static JsonNode Parse(string json) {
        JsonNode node = new JsonNode(MiniJSON.Json.Deserialize(json));

        return node;
    }

    /// <summary>
    /// The index goes straight to the IList, so an out-of-range index throws from the list itself.
    /// </summary>
    public JsonNode this[int i] {
        get {
            if(obj is IList) {
                return new JsonNode(((IList)obj)[i]);
            }
            else {
                throw new Exception("Object is not IList : " + this.obj.GetType());
            }
        }
    }

    public JsonNode this[string key] {
        get {
            if(obj is IDictionary) {
                // The lookup uses the non-generic IDictionary indexer. For a Dictionary<,>, a
                // missing key yields null instead of throwing, so the result is a node wrapping
                // null.
                return new JsonNode(((IDictionary)obj)[key]);
            }
            else {
                throw new Exception("Object is not IDictionary : " + this.obj.GetType());
            }
        }
    }

    /// <summary>
    /// ListかDictionaryの場合、要素数を返します。
    /// </summary>
    public int Count {
        get {
            if(obj is IList) {
                return ((IList)obj).Count;
            }
            else if(obj is IDictionary) {
                return ((IDictionary)obj).Count;
            }
            else {
                return 0;
            }
        }
    }

    /// <summary>
    /// オブジェクトを指定の型にキャストして取得します。
    /// </summary>
    /// <returns></returns>
    public T Get<T>() {
        // A cast on a boxed value unboxes only to its exact type, so a boxed long cannot be read
        // with Get<int>().
        return (T)this.obj;
    }

    /// <summary>
    /// Listを列挙する場合はListの各要素、
    /// Dictionaryを列挙する場合は、KeyValuePair<object, object>のValueの値、としてIEnumarableを返します。
    /// </summary>
    /// <returns></returns>
    public IEnumerator<JsonNode> GetEnumerator() {
        if(obj is IList) {
            foreach(object o in (IList)obj) {
                yield return new JsonNode(o);
            }
        }
        else if(obj is IDictionary) {
            // Only the values of the dictionary are enumerated; the keys are not included.
            foreach(object o in ((IDictionary)obj).Values) {
                yield return new JsonNode(o);
            }
        }
        else {
            // For a scalar or null value, enumeration yields one null element instead of nothing.
            yield return null;
        }
    }
}
