/*
 * The game's Twitter set-up: the app's consumer key and secret, and the plug-in started with them.
 */
public static class TwitterWrapper
{
    public static string retrieveConsumerKey()
    {
        return "TWITTER_CONSUMER_KEY_PLACEHOLDER";
    }

    public static string retrieveConsumerSecret()
    {
        return "TWITTER_CONSUMER_SECRET_PLACEHOLDER";
    }

    public static void Init()
    {
        TwitterCombo.init(retrieveConsumerKey(), retrieveConsumerSecret());
    }
}
