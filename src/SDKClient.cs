/// <summary>
/// Hands the SDK's messages on to the game.
/// </summary>
public class SDKClient
{
    private static SDKClient m_instance = null;

    public static SDKClient GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = new SDKClient();
        }
        return m_instance;
    }

    /// <summary>
    /// "NAME|body" is sent as the facade notification NAME with the body.
    /// </summary>
    public void OnMessage(string msg)
    {
        Util.Log("SDKClient OnMessage: " + msg);
        string[] parts = msg.Split(new char[] { '|' }, 2);
        AppFacade.Instance.SendNotification(parts[0], parts.Length > 1 ? parts[1] : string.Empty);
    }
}
