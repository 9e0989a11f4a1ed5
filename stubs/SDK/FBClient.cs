// Stand-in for the Facebook sign-in client. Sign-in can't be had here: Login answers "1|..."
// (refused) unless a test's own call has set the answer.
using System;

public static class FBClient
{
    public static string answer = "1|Facebook sign-in is not available";

    public static void Login(Action<string> callback)
    {
        callback(answer);
    }

    public static void Logout()
    {
        UnityEngine.Debug.Log("FBClient Logout");
    }
}
