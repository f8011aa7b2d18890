using UnityEngine;
/// <summary>
/// Simple class for link a UI element with Id for OnClick callback
/// Be careful to use tCtrl.CurID if the target has Id link because the function will do
/// 1. update ID if it clicked the target
/// 2. update tCtrl.CurID if user clicked other uiCtrl instance
/// </summary>
public class IdLink : MonoBehaviour
{
	public int Id;
    public int Id2;//客户端借用，暂时用于序列化Roomseat 和 teamseat的值
}
