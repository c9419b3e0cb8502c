/*
 * Component holding a lobby item's id, set by CreateLobbyItem; ItemId returns it.
 */
using UnityEngine;

/// <summary>
/// 大厅项目的ID
/// </summary>
public class UIFileName : MonoBehaviour
{
    public string Id;

    public string ItemId()
    {
        return Id;
    }
}
