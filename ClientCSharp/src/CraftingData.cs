/// <summary>
/// 合成系统的数据
/// </summary>
public class CraftingData
{
    /// <summary>
    /// Column 13 has two meanings depending on row width. Rows of 18 or more columns read it as
    /// Probability, and shorter rows read it as SpecialGemCount.
    /// </summary>
    public CraftingData(string[] itemInfoList)
    {
        Level = int.Parse(itemInfoList[0]);
        Coin = int.Parse(itemInfoList[1]);
        Gem1 = int.Parse(itemInfoList[2]);
        Gem1Count = int.Parse(itemInfoList[3]);
        Gem2 = int.Parse(itemInfoList[4]);
        Gem2Count = int.Parse(itemInfoList[5]);
        Gem3 = int.Parse(itemInfoList[6]);
        Gem3Count = int.Parse(itemInfoList[7]);
        Gem4 = int.Parse(itemInfoList[8]);
        Gem4Count = int.Parse(itemInfoList[9]);
        Gem5 = int.Parse(itemInfoList[10]);
        Gem5Count = int.Parse(itemInfoList[11]);
        SpecialGem = int.Parse(itemInfoList[12]);
        // With 18 or more columns, SpecialGemCount stays 0. Shorter rows leave all three rate
        // fields at 0, and a 13-column row throws on index 13.
        if (itemInfoList.Length > 17)
        {
            Probability = int.Parse(itemInfoList[13]);
            BaseSuccessRate = int.Parse(itemInfoList[14]);
            MaxSuccessRate = int.Parse(itemInfoList[15]);
        }
        else
        {
            SpecialGemCount = int.Parse(itemInfoList[13]);
        }
    }

    /// <summary>
    ///  列表中的 ID
    /// </summary>
    public int Level { get; private set; }

    /// <summary>
    /// 需要消耗的金币
    /// </summary>
    public int Coin { get; private set; }

    /// <summary>
    /// 需要消耗的宝石1
    /// </summary>
    public int Gem1 { get; private set; }

    /// <summary>
    /// 需要消耗的宝石1 数量
    /// </summary>
    public int Gem1Count { get; private set; }

    /// <summary>
    /// 需要消耗的宝石2
    /// </summary>
    public int Gem2 { get; private set; }

    /// <summary>
    /// 需要消耗的宝石2 数量
    /// </summary>
    public int Gem2Count { get; private set; }

    /// <summary>
    /// 需要消耗的宝石3
    /// </summary>
    public int Gem3 { get; private set; }

    /// <summary>
    /// 需要消耗的宝石3 数量
    /// </summary>
    public int Gem3Count { get; private set; }

    /// <summary>
    /// 需要消耗的宝石4
    /// </summary>
    public int Gem4 { get; private set; }

    /// <summary>
    /// 需要消耗的宝石4 数量
    /// </summary>
    public int Gem4Count { get; private set; }

    /// <summary>
    /// 需要消耗的宝石5
    /// </summary>
    public int Gem5 { get; private set; }

    /// <summary>
    /// 需要消耗的宝石5 数量
    /// </summary>
    public int Gem5Count { get; private set; }

    /// <summary>
    /// 需要消耗的特殊宝石
    /// </summary>
    public int SpecialGem { get; private set; }

    /// <summary>
    /// 需要消耗的特殊宝石数量
    /// </summary>
    public int SpecialGemCount { get; private set; }

    /// <summary>
    /// 概率
    /// </summary>
    public int Probability { get; private set; }

    /// <summary>
    /// 基础成功几率
    /// </summary>
    public int BaseSuccessRate { get; private set; }

    /// <summary>
    /// 最大成功几率
    /// </summary>
    public int MaxSuccessRate { get; private set; }
}
