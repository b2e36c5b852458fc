// Stand-in for Prime31's Google Play billing plug-in: GoogleSkuInfo (a product the store lists).
public class GoogleSkuInfo
{
}
