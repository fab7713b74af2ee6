using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Example
{
    /// <summary>The build settings: the scenes in build order.</summary>
    public static class Scenes
    {
        public static void Register()
        {
            EngineHost.RegisterScene("Menu", MenuScene.Build);
            EngineHost.RegisterScene("Game", GameScene.Build);
            EngineHost.RegisterScene("TestAds", TestAdsScene.Build);
        }
    }

    /// <summary>
    /// `dotnet run --project example [-- SCENE]`: loads SCENE (Menu by default), runs a frame, then plays
    /// the commands read from standard input, one a line, printing what each did.
    /// </summary>
    public static class Program
    {
        const string Usage = "commands: click NAME | press NAME | release NAME | mouse X Y | axis NAME VALUE | wait SECONDS | show | ad";

        public static void Main(string[] args)
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string scene = args.Length > 0 ? args[0] : "Menu";
            // The saved game, as a player's device keeps it between starts; deleting the file starts a new game.
            PlayerPrefs.file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "Submarine", "playerprefs.txt");
            Screen.width = 1280;
            Screen.height = 720;
            Scenes.Register();
            // The world prefab of persistent managers lives in the Menu scene, so every run passes through it.
            EngineHost.LoadScene("Menu");
            if (scene != "Menu")
            {
                EngineHost.Step();
                // The level a level button would have chosen.
                if (scene == "Game" && !PlayerPrefs.HasKey("levelCurrent")) PlayerPrefs.SetInt("levelCurrent", 1);
                EngineHost.LoadScene(scene);
            }
            EngineHost.Step();
            int loads = EngineHost.loads;
            Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string did = Do(line);
                if (did != null) Console.WriteLine(did);
                // Every load, a reload of the same scene included.
                if (EngineHost.loads == loads) continue;
                loads = EngineHost.loads;
                Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
                // The new scene's first frame, where its Start methods run.
                EngineHost.Step();
            }
        }

        /// <summary>Plays one command line and says what it did (null when it printed itself or the line is empty).</summary>
        public static string Do(string line)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return null;
            try { return Do(w); }
            catch (FormatException) { return Usage; }
        }

        static string Do(string[] w)
        {
            GameObject go = w.Length > 1 ? GameObject.Find(w[1]) : null;
            switch (w[0] + w.Length)
            {
                case "click2":
                    Button b = go ? go.GetComponent<Button>() : null;
                    if (!b || !b.enabled || !b.interactable) return "no active button " + w[1];
                    b.onClick.Invoke();
                    EngineHost.Step();
                    return "clicked " + w[1];
                case "press2":
                case "release2":
                    EventTrigger t = go ? go.GetComponent<EventTrigger>() : null;
                    if (!t) return "no active pointer target " + w[1];
                    if (w[0] == "press") t.OnPointerDown(new PointerEventData(EventSystem.current));
                    else t.OnPointerUp(new PointerEventData(EventSystem.current));
                    EngineHost.Step();
                    return (w[0] == "press" ? "pressed " : "released ") + w[1] + ", now at " + go.transform.position;
                case "mouse3":
                    Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
                    return "mouse at " + Input.mousePosition;
                case "axis3":
                    CrossPlatformInputManager.SetAxis(w[1], float.Parse(w[2]));
                    return "axis " + w[1] + " held at " + CrossPlatformInputManager.GetAxis(w[1]);
                case "wait2":
                    EngineHost.Run(float.Parse(w[1]));
                    return "waited " + w[1] + " s";
                case "show1":
                    foreach (Text x in UnityEngine.Object.FindObjectsOfType<Text>())
                        if (x.enabled) Console.WriteLine("text " + x.name + ": " + x.text.TrimEnd('\n').Replace("\n", " | "));
                    foreach (Image i in UnityEngine.Object.FindObjectsOfType<Image>())
                        if (i.enabled) Console.WriteLine("image " + i.name + ": " + (i.sprite ? i.sprite.name : "none") + ", fill " + i.fillAmount);
                    return null;
                case "ad1":
                    AdExample.Run();
                    return null;
            }
            return Usage;
        }
    }
}
