// Stand-in for the Unity engine: the player loop, the part that the host's program calls to run
// frames. Its names are this stand-in's own.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// One frame: Start once before a behaviour's first Update, then Update, then each running
        /// coroutine moves on.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;

            List<MonoBehaviour> behaviours = Behaviours();

            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.destroyed && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }

            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.destroyed)
                {
                    behaviour.Send("Update");
                }
            }

            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && (coroutine.owner.destroyed || !coroutine.Step()))
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        public static void Pause()
        {
            SendToAll("OnApplicationPause", true);
        }

        public static void Resume()
        {
            SendToAll("OnApplicationPause", false);
        }

        /// <summary>
        /// Sends OnApplicationQuit, then destroys every object, each behaviour getting OnDisable.
        /// </summary>
        public static void Quit()
        {
            SendToAll("OnApplicationQuit");

            foreach (GameObject gameObject in Object.live.OfType<GameObject>().ToList())
            {
                Object.Destroy(gameObject);
            }

            coroutines.Clear();
        }

        private static void SendToAll(string methodName, params object[] args)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                behaviour.Send(methodName, args);
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Object.live.OfType<MonoBehaviour>().ToList();
        }
    }
}
