/*
 * The goods kinds of the goods table (the type column): diamond, star, key, checkpoint and end
 * point. A goods row of any other type is not placed.
 */
public enum AI_Goods
{
    GOODS_DIAMOND = 0,
    GOODS_STAR = 1,
    GOODS_KEY = 2,
    GOODS_CHECKPOINT = 3,
    GOODS_ENDPOINT = 4,
}
