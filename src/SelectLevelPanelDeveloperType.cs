using UnityEngine;

/// <summary>
/// 点位和类型绑定脚本
/// </summary>
public class SelectLevelPanelDeveloperType : MonoBehaviour
{
    public int nType;
}
