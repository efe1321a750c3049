// The game's remote settings, kept here with their default values.
public static class RemoteConfigController
{
    public static int initial_coin = 200;
    public static int RandomHintCost = 25;
    public static int level_finish_gift_coin = 25;
    public static int rewarded_video_coin = 25;
    public static int bayram_gift_coin = 100;

    public static int rate_index = 3;
    public static int rate_index_2 = 6;
    public static int rate_index_3 = 30;

    public static int DailyInformIndex = 4;
    public static int DontLikeAdsIndex = 5;
    public static int banner_ads_begin = 2;
    public static int interstitial_ads_begin = 3;
    public static bool ShowCrosspromobBanner = true;

    public static int next_notification_day_count = 1;

    // Notification texts: the choices are split at "-", "***" is the city (type 1) or the shortest unfound word (type 2).
    public static string noti_type_1 = "*** seni bekliyor! Gezmeye devam et.-Yolculuğun yarım kaldı, *** bulmacaları seni bekliyor.-Bugün *** için birkaç kelime bulmaya ne dersin?";
    public static string noti_type_2 = "Bulmacanda *** kelimesi seni bekliyor!-*** kelimesini bulabilecek misin?-*** kelimesini bulmana çok az kaldı!";
    public static string noti_type_3 = "Kelime Gezmece seni özledi!-Yeni kelimeler keşfetmenin tam zamanı.-Günlük bulmacanı çözmeyi unutma!";
}
