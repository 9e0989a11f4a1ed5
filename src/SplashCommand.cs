/*
 * Loads AppConst.SettingPath as XML, copies four root elements' text into AppConst, and only then
 * sends PRELOAD.
 */
using System.Xml;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// Reads Setting.xml into AppConst's runtime fields, then preloads.
/// </summary>
public class SplashCommand : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(AppConst.SettingPath);
        XmlElement root = doc.DocumentElement;
        // An absent element makes the indexer give null, so InnerText throws and PRELOAD is not
        // sent.
        AppConst.AppVersion = root["AppVersion"].InnerText;
        AppConst.AppID = root["AppID"].InnerText;
        AppConst.AppChannel = root["AppChannel"].InnerText;
        AppConst.ConfigURI = root["ConfigURI"].InnerText;
        SendNotification(NotiConst.PRELOAD);
    }
}
