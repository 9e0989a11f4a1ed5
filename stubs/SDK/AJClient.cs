// Stand-in for the Adjust analytics client: each event is logged with its SDKConst token.
public static class AJClient
{
    public static void CreateAccount()
    {
        Track(SDKConst.ADJUST_CREATEACCOUNT);
    }

    public static void FBLogin()
    {
        Track(SDKConst.ADJUST_FBLOGIN);
    }

    static void Track(string token)
    {
        UnityEngine.Debug.Log("Adjust event: " + token);
    }
}
