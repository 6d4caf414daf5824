/// <summary>
/// Enumerations that choose each item handler's role and update timing, plus the level mode used in
/// the stored unlock keys.
/// </summary>
public enum UHActionType { once, continuous, button }

public enum UHLevelSelectionItemType { display, Locked, totalTimeText, gotoNextScene, bestTimeText }

public enum UHShowcaseItemType { Display, PriceText, UnlockedStatus, NextButton, PrevButton, BuyButton, SelectItemButton }

public enum LevelMode { classic }
