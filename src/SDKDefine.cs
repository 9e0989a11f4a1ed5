/// <summary>
/// SDK的状态
/// </summary>
public enum SDK_STATE
{
    SDK_INIT,
    SDK_ASSIGN,
    SDK_ACCOUNTCHANGE,
    SDK_LOGOUT,
    SDK_LOGIN,
    SDK_MODIFY,
    SDK_REGISTER,
}

/// <summary>
/// 登录方式, saved by name in PlayerPrefs "loginType".
/// </summary>
public enum LOGIN_TYPE
{
    CLOUD,
    QUICK,
    FACEBOOK,
}

public delegate void RegisterCallback(RegisterCallBackInfo info);
public delegate void LoginCallback(LoginCallBackInfo info, HandShakeCallBackInfo handInfo);
public delegate void CommonCallback(CommonCallBackInfo info);
public delegate void SendCallback(string msg);
public delegate void HandShakeCallBack(HandShakeCallBackInfo info);
