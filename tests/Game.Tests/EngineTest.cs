using Example;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a clean engine with the host's scenes registered, and plays as a player
    /// would, through the host's own commands.
    /// </summary>
    public abstract class EngineTest
    {
        protected EngineTest()
        {
            EngineHost.Reset();
            foreach (string axis in new[] { "Horizontal", "Vertical", "Vertical2" })
                CrossPlatformInputManager.SetAxis(axis, 0);
            GBNHZinit.loaded = false;
            Scenes.Register();
        }

        /// <summary>Starts the game as the host does: the menu first, then the scene asked for.</summary>
        protected static void Open(string scene = "Menu")
        {
            EngineHost.LoadScene("Menu");
            EngineHost.Step();
            if (scene == "Menu") return;
            EngineHost.LoadScene(scene);
            EngineHost.Step();
        }

        /// <summary>Menu, Play, then level N's button.</summary>
        protected static void Level(int n)
        {
            Open();
            Play("click Play", "click Level" + n);
        }

        /// <summary>Plays host commands; each must have found what it acts on.</summary>
        protected static void Play(params string[] lines)
        {
            foreach (string line in lines)
            {
                int loads = EngineHost.loads;
                string did = Program.Do(line);
                Assert.False(did != null && did.StartsWith("no active"), did);
                // As the host does: the new scene's first frame.
                if (EngineHost.loads != loads) EngineHost.Step();
            }
        }

        protected static T Get<T>(string name) where T : Component
        {
            GameObject go = GameObject.Find(name);
            Assert.True(go, name + " is not active");
            return go.GetComponent<T>();
        }

        protected static string TextOf(string name)
        {
            return Get<Text>(name).text;
        }

        protected static bool Shown(string name)
        {
            return GameObject.Find(name);
        }
    }
}
