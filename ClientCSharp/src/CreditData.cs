/// <summary>
/// Holds one row of text fields as a user type, a credit text and five price and item ID pairs.
/// </summary>
public class CreditData
{
    public CreditData(string[] itemInfoList)
    {
        UserType = int.Parse(itemInfoList[0]);
        CreditText = itemInfoList[1];
        Price = new int[5];
        ItemID = new int[5];
        for (int i = 0; i < 5; i++)
        {
            // Pair i reads columns 2i+2 and 2i+3; i = 4 reads columns 10 and 11, so a row needs
            // twelve fields.
            Price[i] = int.Parse(itemInfoList[i * 2 + 2]);
            ItemID[i] = int.Parse(itemInfoList[i * 2 + 3]);
        }
    }

    /// <summary>
    ///  所属用户类型
    /// </summary>
    public int UserType { get; private set; }

    /// <summary>
    /// 价格
    /// </summary>
    public int[] Price { get; private set; }

    /// <summary>
    /// 综合点描述
    /// </summary>
    public string CreditText { get; private set; }

    /// <summary>
    /// 物品ID
    /// </summary>
    public int[] ItemID { get; private set; }
}
