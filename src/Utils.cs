public class Utils
{
    public static SimpleJSON.JSONNode jdConfig;
    // Seconds since 1970 of the last free continue and the last free diamonds.
    public static int epoch, epochShop;
    public static AdsManager ads = new AdsManager();
}
