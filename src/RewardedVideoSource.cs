/// <summary>
/// Tells ShopController.GiveVideoReward which reward to grant once a rewarded video has been
/// watched.
/// </summary>
public enum RewardedVideoSource
{
    InGame,
    WatchPanel,
    FinishPuzzle2X,
    DailyGift2X
}
