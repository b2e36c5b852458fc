/*
 * Checks that EncryptString changes JSON text and that DecryptString restores it, non-ASCII
 * characters included.
 */
using Xunit;

public class CustomStringTests
{
	[Fact]
	public void ServerAnswerEncodingRoundTrips()
	{
		string json = "{\"status\":true,\"name\":\"勇者\"}";
		string sent = json.EncryptString();
		Assert.NotEqual(json, sent);
		Assert.Equal(json, sent.DecryptString());
	}
}
