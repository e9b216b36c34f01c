/// <summary>
/// The playable characters by their character id, in the order of the user's puzzle counts.
/// </summary>
public enum BnbCharacterType
{
    CT_BAZZY = 1,
    CT_DAO = 2,
    CT_MARID = 3,
    CT_WOONEY = 4,
    CT_BEE_BAZZY = 5,
    CT_WARRIOR_DAO = 6,
    CT_ICECREAM_MARID = 7,
    CT_CUTE_WOONEY = 8,
}
