// A plain stand-in for Unity, not Unity itself: the scene's objects, the messages to scripts, coroutines and the box physics step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int frame;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal int steppedFrame;
            internal int wakeFrame;
            internal bool stopped;
        }

        // The components of type T on active objects, in the order the objects were made
        internal static List<T> Active<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject obj in objects)
            {
                if (obj.activeInHierarchy)
                {
                    found.AddRange(obj.components.FindAll(c => c is T).ConvertAll(c => (T)c));
                }
            }
            return found;
        }

        // Calls a script's method of that name, private or not, with or without its parameter; what it throws is written out
        internal static void Send(Component target, string message, object argument)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e)
        {
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }

        // Sends the message to every script on the object, enabled or not
        internal static void SendAll(GameObject obj, string message, object argument)
        {
            foreach (Component component in obj.components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    Send(component, message, argument);
                }
            }
        }

        // Runs a routine to its first yield at once
        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        // Stops the owner's routines running now, not one started after this
        internal static void StopRoutines(MonoBehaviour owner)
        {
            routines.ForEach(r => r.stopped |= r.owner == owner);
        }

        static void Step(Routine routine)
        {
            routine.steppedFrame = frame;
            try
            {
                if (!routine.body.MoveNext())
                {
                    routine.stopped = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
                routine.stopped = true;
                return;
            }
            // null waits for the next frame, WaitForSeconds for that much frame time
            float seconds = routine.body.Current is WaitForSeconds wait ? wait.seconds : 0;
            routine.wakeFrame = frame + (int)Math.Ceiling(seconds / Time.deltaTime - 0.001);
        }

        // Resumes each routine that is due; one whose object is destroyed or inactive ends
        internal static void RunRoutines()
        {
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.stopped && !routine.owner.gameObject.activeInHierarchy)
                {
                    routine.stopped = true;
                }
                if (!routine.stopped && routine.steppedFrame < frame && frame >= routine.wakeFrame)
                {
                    Step(routine);
                }
            }
            routines.RemoveAll(r => r.stopped);
        }

        // Each body moves by its velocity unless that would overlap a solid box; then it stays, touching it
        internal static void Physics()
        {
            List<Collider2D> colliders = Active<Collider2D>();
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
            {
                Collider2D box = body.GetComponent<Collider2D>();
                Vector3 at = body.transform.position;
                Vector3 next = new Vector3(at.x + body.velocity.x * Time.deltaTime, at.y + body.velocity.y * Time.deltaTime, at.z);
                List<Collider2D> solids = colliders.FindAll(c => !c.isTrigger && c.gameObject != body.gameObject && c.Overlaps(next, box.size));
                if (solids.Count == 0)
                {
                    body.transform.position = next;
                }
                foreach (Collider2D solid in solids.FindAll(c => !body.touching.Contains(c)))
                {
                    SendAll(body.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = solid.gameObject });
                }
                foreach (Collider2D solid in body.touching.FindAll(c => !solids.Contains(c)))
                {
                    SendAll(body.gameObject, "OnCollisionExit2D", new Collision2D { gameObject = solid.gameObject });
                }
                body.touching = solids;
                List<Collider2D> triggers = colliders.FindAll(c => c.isTrigger && c.Overlaps(body.transform.position, box.size));
                foreach (Collider2D trigger in triggers.FindAll(c => !body.inside.Contains(c)))
                {
                    SendAll(body.gameObject, "OnTriggerEnter2D", trigger);
                }
                body.inside = triggers;
            }
        }
    }
}
