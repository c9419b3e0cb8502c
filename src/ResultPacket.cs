/// <summary>
/// 购买框的结果：1购买 2取消
/// </summary>
public class ResultPacket
{
    public int m_id;
}
