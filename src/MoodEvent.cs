/// <summary>
/// Named mood events for play, level and track results, rewards, ads, purchases and rating, with
/// explicit numbers in groups that leave gaps; track1Star is 15 though listed after track2Stars, so
/// declaration order is not numeric order.
/// </summary>
public enum MoodEvent
{
    GameExitFrustrated = 0,
    GameExitNatural = 1,
    playingLevel = 5,
    playingTrack = 6,
    lvlCompleteStars1 = 11,
    lvlCompleteStars2 = 12,
    lvlCompleteStars3 = 13,
    newTrackCreated = 16,
    trackPlayed = 17,
    backendLoadingError = 18,
    track3Stars = 19,
    track2Stars = 20,
    track1Star = 15,
    lvlRetry = 21,
    lvlFailed = 22,
    lvlFailedRetry = 23,
    lvlCompletedRetry = 24,
    RewardedItem = 31,
    RewardedCurrency = 32,
    DailyRewardItem = 33,
    DailyRewardCurrency = 34,
    AdvertiseForced = 41,
    AdvertiseReward = 42,
    AdvertiseNotLoaded = 43,
    itemPurchase = 61,
    coinsPurchase = 62,
    gemsPurchase = 63,
    ratedGame = 71,
    ratedGameMaybeLater = 72
}
