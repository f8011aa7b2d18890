/// <summary>
/// 部落talent配置的数据
/// </summary>
public class ClanTalentData
{
    /// <summary>
    /// Needs a row of at least ten fields, or indexing throws; columns 0 and 4 through 9 must parse
    /// as int, while columns 1 and 3 are kept as text.
    /// </summary>
    public ClanTalentData(string[] itemInfoList)
    {
        Id = int.Parse(itemInfoList[0]);
        Name = itemInfoList[1];
        Desc = itemInfoList[3];
        ShopTab = int.Parse(itemInfoList[4]);
        UnlockSpirit = int.Parse(itemInfoList[5]);
        Level = int.Parse(itemInfoList[6]);
        Type = int.Parse(itemInfoList[7]);
        Value = int.Parse(itemInfoList[8]);
        PrevLevel = int.Parse(itemInfoList[9]);
        // IconName comes from column 2, which sits between the name and description columns in the
        // row, even though it is assigned last.
        IconName = itemInfoList[2];
    }

    /// <summary>
    /// 物品ID
    /// </summary>
    public int Id { get; private set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// 描述
    /// </summary>
    public string Desc { get; private set; }

    public int ShopTab { get; private set; }

    public int UnlockSpirit { get; private set; }

    public int Level { get; private set; }

    public int Type { get; private set; }

    public int Value { get; private set; }

    public int PrevLevel { get; private set; }

    public string IconName { get; private set; }
}
