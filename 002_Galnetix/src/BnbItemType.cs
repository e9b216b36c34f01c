/// <summary>
/// The basic items by their server item id: currencies, the buffs and consumables held as counts on
/// the user, and the character puzzles (4000 plus the character number). An item id that is not a
/// member here is an inventory item.
/// </summary>
public enum BnbItemType
{
    Lucci = 1001,
    Cash = 1002,
    FriendShipCoin = 1003,
    LadderCoin = 1004,
    Clover = 1101,

    Ginseng_Buff = 2101,
    Revival_Buff = 2102,
    PowerPotion_Buff = 2103,
    LucciBonus_Buff = 2104,
    LadderBonus_Buff = 2105,
    WinnerSteak_Buff = 2106,
    SuperSave_Buff = 2107,

    Needle = 3001,
    Shield = 3002,
    HealingPotion = 3003,
    Scope = 3004,
    TimeBomb = 3005,
    Spring = 3006,
    PlasmaBomb = 3007,
    BigBomb = 3008,

    BazziPuzzle = 4001,
    DaoPuzzle = 4002,
    MaridPuzzle = 4003,
    WooneyPuzzle = 4004,
    BeeBazzyPuzzle = 4005,
    WarriorDaoPuzzle = 4006,
    IcereamMaridPuzzle = 4007,
    CuteWooneyPuzzle = 4008,
}
