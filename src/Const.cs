namespace drabeZa
{
    public class Const
    {
        // Ad unit ids: 0 opens with the hub, 3 is the red-packet rain's rewarded video.
        public string[] AdList = { "ad_hub", "ad_1", "ad_2", "ad_rain" };
    }
}
