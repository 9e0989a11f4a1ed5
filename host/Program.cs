// The host example: does the engine's part and no more. It sets the engine stand-in's paths,
// creates the first object with Main, runs frames in real time and takes typed commands:
//   click PATH        a Button's onClick, or flips a Toggle
//   type PATH TEXT    sets an InputField's text
//   (empty line)      prints every active object under the UI root with its text
// PATH is an object's path under the login screen, e.g. login/startBtn.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        Application.dataPath = Path.GetFullPath("Assets");
        Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameClient");
        new GameObject("Main").AddComponent<Main>();

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        double last = 0, end = double.MaxValue;
        while (clock.Elapsed.TotalSeconds < end)
        {
            Thread.Sleep(16);
            double now = clock.Elapsed.TotalSeconds;
            Engine.Frame((float)(now - last));
            last = now;
            string command;
            while (lines.TryTake(out command)) Run(command.Trim());
            if (lines.IsCompleted && end == double.MaxValue) end = now + 2;
        }
        PlayerPrefs.Save();
    }

    static Transform UIRoot
    {
        get { return AppFacade.Instance.GetManager<LayerManager>()?.UIRoot; }
    }

    static void Run(string command)
    {
        string[] words = command.Split(' ', 3);
        Transform target = null;
        for (int i = 0; UIRoot != null && words.Length > 1 && i < UIRoot.childCount && target == null; i++)
        {
            target = UIRoot.GetChild(i).Find(words[1]);
        }
        if (command.Length == 0)
        {
            if (UIRoot != null) Print(UIRoot, "");
        }
        else if (target == null)
        {
            Console.WriteLine("? " + command);
        }
        else if (words[0] == "click" && target.GetComponent<Button>() != null)
        {
            target.GetComponent<Button>().onClick.Invoke();
        }
        else if (words[0] == "click" && target.GetComponent<Toggle>() != null)
        {
            target.GetComponent<Toggle>().isOn = !target.GetComponent<Toggle>().isOn;
        }
        else if (words[0] == "type" && target.GetComponent<InputField>() != null)
        {
            target.GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
        }
        else
        {
            Console.WriteLine("? " + command);
        }
    }

    static void Print(Transform parent, string path)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (!child.gameObject.activeInHierarchy) continue;
            string name = path + child.name;
            Text text = child.GetComponent<Text>();
            InputField input = child.GetComponent<InputField>();
            Dropdown dropdown = child.GetComponent<Dropdown>();
            string shown = text != null ? text.text : input != null ? input.text
                : dropdown != null && dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : null;
            Console.WriteLine(shown == null ? name : name + ": " + shown);
            Print(child, parent == UIRoot ? "" : name + "/");
        }
    }
}
