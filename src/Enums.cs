/// <summary>
/// Interstitial ad creation and show locations.
/// </summary>
public enum Location
{
    /// <summary>
    /// Explicit values keep each location's number fixed even if the members are reordered.
    /// </summary>
    start = 0,
    dozer = 1,
    ninja = 2,
    buy_coins = 3,
    out_of_coins = 4
}

/// <summary>
/// Languages for translation, add you language here.
/// </summary>
public enum Language
{
    EN
}

public enum FadeInOutStatus
{
    /// <summary>
    /// In_OutAfterCollision (3) and InOutAfterCollision (6) differ by only one underscore.
    /// </summary>
    In = 0,
    Out = 1,
    InOut = 2,
    In_OutAfterCollision = 3,
    InAfterCollision = 4,
    OutAfterCollision = 5,
    InOutAfterCollision = 6
}
