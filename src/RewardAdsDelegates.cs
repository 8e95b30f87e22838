/// <summary>
/// Raised by MyAdsHelper when a rewarded advert has been watched to the end.
/// </summary>
public delegate void RewardAdsMoneyDelegate();

public delegate void RewardAdsContinueDelegate();
