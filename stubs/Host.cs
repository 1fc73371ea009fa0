// A plain stand-in for Unity, not Unity itself. This file holds the host's members: the ones that only the host program
// (example/) and the tests call, to build scenes, wire buttons, press keys, read the screen and run frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        // One frame in Unity's order: Start, FixedUpdate, a physics step, Update, coroutines; then a scene load, if asked for.
        // Start runs again as the frame ends, so that a new scene or a newly shown object has started before the host's
        // next click, as it would be before Unity's next Update
        public static void Frame()
        {
            Scene.frame++;
            StartScripts();
            Call("FixedUpdate");
            Scene.Physics();
            Call("Update");
            Scene.RunRoutines();
            SceneManagement.SceneManager.LoadPending();
            Input.Clear();
            StartScripts();
        }

        // Start, once, for each enabled script on an active object, until none is left to start
        static void StartScripts()
        {
            List<MonoBehaviour> waiting;
            while ((waiting = Scene.Active<MonoBehaviour>().FindAll(s => !s.started && s.enabled)).Count > 0)
            {
                foreach (MonoBehaviour script in waiting)
                {
                    script.started = true;
                    Scene.Send(script, "Start", null);
                }
            }
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour script in Scene.Active<MonoBehaviour>())
            {
                if (script.started && script.enabled && script.gameObject.activeInHierarchy)
                {
                    Scene.Send(script, message, null);
                }
            }
        }
    }

    public static partial class Input
    {
        // The key is down for the next frame
        public static void Press(string name)
        {
            down.Add(name);
        }
    }

    public partial class Object
    {
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Scene.Active<T>().ToArray();
        }
    }

    public partial class Animator
    {
        public bool GetBool(string name)
        {
            return flags.TryGetValue(name, out bool value) && value;
        }

        // The flags that are set, and the state last played
        public override string ToString()
        {
            return (state == null ? "" : "(" + state + ") ") + string.Join(" ", flags.Where(f => f.Value).Select(f => f.Key));
        }
    }
}

namespace UnityEngine.UI
{
    public partial class Button
    {
        public Action onClick;
    }
}

namespace UnityEngine.Tilemaps
{
    public partial class Tilemap
    {
        public void SetTile(Vector3Int position)
        {
            tiles.Add(position);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        // The host's builder of each scene, by build index
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        public static int loadedScene = -1;
    }
}
