/// <summary>
/// 头像系统的数据
/// </summary>
public class AvatarData
{
    /// <summary>
    /// Column 2 is skipped, so the row needs at least five columns. A non-numeric column 0 throws
    /// FormatException.
    /// </summary>
    public AvatarData(string[] itemInfoList)
    {
        Id = int.Parse(itemInfoList[0]);
        Name = itemInfoList[1];
        Des = itemInfoList[3];
        Talent = itemInfoList[4];
    }

    /// <summary>
    ///  列表中的 ID
    /// </summary>
    public int Id { get; private set; }

    /// <summary>
    /// 头像名称
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// 头像描述
    /// </summary>
    public string Des { get; private set; }

    /// <summary>
    /// 被未选中的时候的 显示名称
    /// </summary>
    public string Talent { get; private set; }
}
