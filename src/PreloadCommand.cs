/*
 * Runs a coroutine on the main object's Main component that downloads AppConst.ConfigPath and
 * hands the text to GameConfig.Set before sending STARTUP; on an HTTP or network error it only
 * logs, and STARTUP is not sent.
 */
using System.Collections;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Fetches the remote config into GameConfig, then starts up.
/// </summary>
public class PreloadCommand : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        AppFacade.Instance.MainObject.GetComponent<Main>().StartCoroutine(LoadConfig());
    }

    IEnumerator LoadConfig()
    {
        var request = UnityWebRequest.Get(AppConst.ConfigPath);
        yield return request.Send();

        if (request.isHttpError || request.isNetworkError)
        {
            Util.Log("Load config failed: " + AppConst.ConfigPath + " Error:" + request.error);
            yield break;
        }
        GameConfig.Set(request.downloadHandler.text);
        SendNotification(NotiConst.STARTUP);
    }
}
