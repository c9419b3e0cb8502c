/// <summary>
/// 应用
/// </summary>
public class UIAppMenu : UILobbyMenu
{
    public UIAppMenu()
    {
        PrefabName = "LobbyItem";
    }
}
