/*
 * Checks JsonObject reading a server answer, writing values and reading them back, and reading
 * broken text, plus JsonNode on nested numbers.
 */
using System.Collections.Generic;
using Xunit;

public class JsonObjectTests
{
	[Fact]
	public void ReadsServerAnswer()
	{
		// GetInt reads the string "7" as 7, and the items list mixes 3 and "4" yet reads as ints.
		// "none" reads as a null object while its key still exists.
		JsonObject answer = new JsonObject("{\"status\":true,\"user\":{\"name\":\"\\u52c7\\u8005\",\"level\":12,\"rate\":1.5,\"id\":\"7\"},\"items\":[3,\"4\"],\"none\":null}");
		Assert.True(answer.GetBool("status"));
		Assert.Equal(new List<int> { 3, 4 }, answer.GetListToInt("items"));
		Assert.Null(answer.GetObject("none"));
		Assert.True(answer.CheckKey("none"));
		JsonObject user = new JsonObject(answer.GetObject("user"));
		Assert.Equal("勇者", user.GetString("name"));
		Assert.Equal(12, user.GetInt("level"));
		Assert.Equal(7, user.GetInt("id"));
		Assert.Equal(1.5f, user.GetFloat("rate"));
		// Asking for a number as a string gives empty text.
		Assert.Equal(string.Empty, user.GetString("level"));
	}

	[Fact]
	public void WrittenValuesReadBackFromText()
	{
		JsonObject sent = new JsonObject("{\"list\":[1,[2,{}]]}");
		sent.SetInt("gold", -500);
		// The quote, backslash, newline and non-ASCII character survive writing and reading back.
		sent.SetString("name", "a\"b\\c\n勇");
		sent.SetBool("flag", true);
		sent.SetFloat("rate", 0.25f);
		JsonObject back = new JsonObject(sent.GetJsonString());
		Assert.Equal(-500, back.GetInt("gold"));
		Assert.Equal("a\"b\\c\n勇", back.GetString("name"));
		Assert.True(back.GetBool("flag"));
		Assert.Equal(0.25f, back.GetFloat("rate"));
		Assert.Equal("[1,[2,{}]]", JsonObject.JsonEncode(back.GetObject("list")));
	}

	[Fact]
	public void BrokenAnswerReadsAsNoStatus()
	{
		// Truncated text reads as nothing: status is false and gold is 0; an unclosed array
		// decodes to null.
		JsonObject answer = new JsonObject("{\"status\":true,\"gold\":");
		Assert.False(answer.GetBool("status"));
		Assert.Equal(0, answer.GetInt("gold"));
		Assert.Null(JsonObject.JsonDecode("[1,2"));
	}

	[Fact]
	public void JsonNodeWalksNestedAnswer()
	{
		// 10000000000 is beyond int's range, so it is read as a long.
		JsonNode node = JsonNode.Parse("{\"units\":[{\"id\":10000000000},{\"id\":2.5}]}");
		Assert.Equal(2, node["units"].Count);
		Assert.Equal(10000000000L, node["units"][0]["id"].Get<long>());
		Assert.Equal(2.5, node["units"][1]["id"].Get<double>());
	}
}
