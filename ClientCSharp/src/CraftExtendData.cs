/// <summary>
/// 合成系统的数据
/// </summary>
public class CraftExtendData
{
    /// <summary>
    /// Rows need at least 12 columns. Gem6 and Gem7 are filled only when there are 16 or more
    /// columns, and otherwise stay 0.
    /// </summary>
    public CraftExtendData(string[] itemInfoList)
    {
        ID = int.Parse(itemInfoList[0]);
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
        // A row of 13 to 15 columns ignores its extra columns, so a partial Gem6 pair is dropped
        // silently.
        if (itemInfoList.Length > 15)
        {
            Gem6 = int.Parse(itemInfoList[12]);
            Gem6Count = int.Parse(itemInfoList[13]);
            Gem7 = int.Parse(itemInfoList[14]);
            Gem7Count = int.Parse(itemInfoList[15]);
        }
    }

    /// <summary>
    ///  列表中的 ID
    /// </summary>
    public int ID { get; private set; }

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
    /// 需要消耗的宝石6
    /// </summary>
    public int Gem6 { get; private set; }

    /// <summary>
    /// 需要消耗的宝石6 数量
    /// </summary>
    public int Gem6Count { get; private set; }

    /// <summary>
    /// 需要消耗的宝石7
    /// </summary>
    public int Gem7 { get; private set; }

    /// <summary>
    /// 需要消耗的宝石7 数量
    /// </summary>
    public int Gem7Count { get; private set; }
}
