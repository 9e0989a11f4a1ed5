using UnityEngine;

/// <systemInfo>
/// 系统代号:Const
/// 系统名称:SDK用常量接口
/// 系统描述:存放SDK用的所有常量接口。
/// </systemInfo>


public class SDKConst
{
 /// <summary>
 /// Every member is const, so each caller embeds the value when it is compiled. A changed value
 /// takes effect only after the code that reads it is rebuilt.
 /// </summary>
 public const string QK_IOS_KEY = "YOUR_QK_IOS_KEY";

 public const string QK_AD_KEY = "YOUR_QK_AD_KEY";


 /// <summary>
 // Helpshift后台参数
 /// </summary>
 public const string HS_API_KEY = "YOUR_HS_API_KEY";
 /// <summary>
 /// Goes with HS_API_KEY and the per-platform AppId below. All three come from the same Helpshift
 /// app, so replace them together.
 /// </summary>
 public const string HS_DOMAIN = "YOUR_HS_DOMAIN";
 /// <summary>
 // Helpshift后台分配的SDK使用的AppId(Android)
 /// </summary>
 public const string HS_AND_APPID = "YOUR_HS_ANDROID_APPID";
 /// <summary>
 /// Helpshift后台分配的SDK使用的AppId(iOS)
 /// </summary>
 public const string HS_IOS_APPID = "YOUR_HS_IOS_APPID";
 
 
 /// <summary>
 /// TD后台分配的SDK使用的AppId
 /// </summary>
 public  const string TD_IOS_APPID = "YOUR_TD_IOS_APPID";
 
 
 // 以下是 ADJUST 相关
 /// <summary>
 /// Adjust iOS token
 /// </summary>
 public const string ADJUST_IOS_TOKEN = "YOUR_ADJUST_IOS_TOKEN";
 
 /// <summary>
 /// Facebook 登录
 /// </summary>
 public const string ADJUST_FBLOGIN = "YOUR_ADJUST_FBLOGIN_TOKEN";
 /// <summary>
 /// 解压完成
 /// </summary>
 public const string ADJUST_UNZIP = "YOUR_ADJUST_UNZIP_TOKEN";
 /// <summary>
 /// 完成付费
 /// </summary>
 public const string ADJUST_PURCHASE = "YOUR_ADJUST_PURCHASE_TOKEN";
 /// <summary>
 /// 加载角色完成
 /// </summary>
 public const string ADJUST_LOADPROFILE = "YOUR_ADJUST_LOADPROFILE_TOKEN";

 /// <summary>
 /// 更新资源：开始OTA
 /// </summary>
 public const string ADJUST_UPDATERES = "YOUR_ADJUST_UPDATERES_TOKEN";

 /// <summary>
 /// 更新资源：更新完成
 /// </summary>
 public const string ADJUST_UPDATEFINISH = "YOUR_ADJUST_UPDATEFINISH_TOKEN";

 /// <summary>
 /// 进入登录登录界面
 /// </summary>
 public const string ADJUST_LOGINPANEL = "YOUR_ADJUST_LOGINPANEL_TOKEN";

 /// <summary>
 /// 创建账号成功
 /// </summary>
 public const string ADJUST_CREATEACCOUNT = "YOUR_ADJUST_CREATEACCOUNT_TOKEN";

 /// <summary>
 /// 创建角色成功
 /// </summary>
 public const string ADJUST_CREATEROLE = "YOUR_ADJUST_CREATEROLE_TOKEN";

 /// <summary>
 /// 进入游戏
 /// </summary>
 public const string ADJUST_ENTERGAME = "YOUR_ADJUST_ENTERGAME_TOKEN";

 /// <summary>
 /// 通关10关
 /// </summary>
 public const string ADJUST_PASSSTAGE_10 = "YOUR_ADJUST_PASSSTAGE_10_TOKEN";

 /// <summary>
 /// 通关20关
 /// </summary>
 public const string ADJUST_PASSSTAGE_20 = "YOUR_ADJUST_PASSSTAGE_20_TOKEN";

 /// <summary>
 /// 通关50关
 /// </summary>
 public const string ADJUST_PASSSTAGE_50 = "YOUR_ADJUST_PASSSTAGE_50_TOKEN";


 /// <summary>
 /// Adjust purchase token (Xsolla)
 /// </summary>
 public const string ADJUST_PURCHASE_Xsolla = "YOUR_ADJUST_PURCHASE_XSOLLA_TOKEN";
 
 /// <summary>
 /// Const key
 /// </summary>
 public const string SECRET = "YOUR_SECRET";
 
 /// <summary>
 /// ab files name
 /// </summary>
 public const string ABNAME = "MicroMonsterLegends.zip";
}
