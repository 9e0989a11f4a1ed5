using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// Adds the managers and opens the login SDK.
/// </summary>
public class StartupCommand : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        AppFacade.Instance.AddManager<LayerManager>().Initialize();
        AppFacade.Instance.AddManager<LuaManager>().Initialize();
        BaseLogin.GetInstance().InitSDK(AppConst.AppChannel);
    }
}
