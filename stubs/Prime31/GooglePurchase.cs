// Stand-in for Prime31's Google Play billing plug-in: GooglePurchase (one purchase as the store reports it).
public class GooglePurchase
{
	public string productId;
	public string signature;
	public string originalJson;
}
