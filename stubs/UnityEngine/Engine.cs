// Stand-in for the Unity engine, which no registry serves (not Unity's code): the frame loop that the
// host runs, one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each frame: Start once, then Update, for each behaviour on an object active in the hierarchy;
    /// then OnTriggerEnter2D for boxes that begin to overlap; then the coroutines and repeating
    /// invokes that are due; then the frame's destroys.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public string method;
            public int due;
            public int every;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static int frame;
        internal static string key;
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>
        /// Empties the scene, so the host can build a new one.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            destroyed.Clear();
            routines.Clear();
            touching.Clear();
            frame = 0;
        }

        /// <summary>
        /// Runs one frame, with the named key pressed in it when one is given.
        /// </summary>
        public static void Frame(string pressed = null)
        {
            frame++;
            key = pressed;
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy).ToList())
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            // Activity is read at each call, so lanes shown by an earlier Update move in this frame.
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Send("Update");
                }
            }
            Touch();
            foreach (Routine routine in routines.Where(r => r.due <= frame).ToList())
            {
                if (routines.Contains(routine))
                {
                    Step(routine);
                }
            }
            foreach (GameObject gone in destroyed)
            {
                Remove(gone);
            }
            destroyed.Clear();
            key = null;
        }

        /// <summary>
        /// Lets that many seconds of game time pass.
        /// </summary>
        public static void Wait(float seconds)
        {
            for (int i = Frames(seconds); i > 0; i--)
            {
                Frame();
            }
        }

        internal static int Frames(float seconds)
        {
            return (int)Math.Ceiling(seconds / Time.deltaTime - 0.001);
        }

        /// <summary>
        /// A coroutine runs at once up to its first wait; an invoke waits for its first due frame.
        /// </summary>
        internal static void Begin(Routine routine)
        {
            routines.Add(routine);
            if (routine.steps != null)
            {
                Step(routine);
            }
        }

        static void Step(Routine routine)
        {
            if (routine.method != null)
            {
                routine.due += routine.every;
                routine.owner.Send(routine.method);
            }
            else if (routine.steps.MoveNext())
            {
                routine.due = frame + Frames(((WaitForSeconds)routine.steps.Current).seconds);
            }
            else
            {
                routines.Remove(routine);
            }
        }

        /// <summary>
        /// Sends OnTriggerEnter2D(other) to the behaviours of both objects when the boxes of two
        /// colliders on active objects, not destroyed in this frame, begin to overlap. No other physics.
        /// </summary>
        static void Touch()
        {
            List<BoxCollider2D> boxes = objects.Where(o => o.activeInHierarchy && !destroyed.Contains(o))
                .SelectMany(o => o.components).OfType<BoxCollider2D>().ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> overlapping = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Vector3 a = boxes[i].transform.position;
                    Vector3 b = boxes[j].transform.position;
                    if (Math.Abs(a.x - b.x) * 2 < boxes[i].size.x + boxes[j].size.x
                        && Math.Abs(a.y - b.y) * 2 < boxes[i].size.y + boxes[j].size.y)
                    {
                        overlapping.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach ((BoxCollider2D first, BoxCollider2D second) in overlapping.Except(touching).ToList())
            {
                Trigger(first, second);
                Trigger(second, first);
            }
            touching = overlapping;
        }

        static void Trigger(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Send("OnTriggerEnter2D", other);
            }
        }

        static void Remove(GameObject gone)
        {
            objects.Remove(gone);
            gone.transform.parent = null;
            foreach (Transform child in gone.transform)
            {
                Remove(child.gameObject);
            }
        }
    }
}
