// A plain stand-in for Unity's player (not Unity's code): the player loop in game time, advanced only by the host,
// and the text host that reads commands (wait, click, press, release, tap, scroll, show, find, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scene: each Update frame is 1/30 s of unscaled time. Order in a frame: Start of new behaviours,
    /// fixed steps (FixedUpdate then Physics2D.Step, every 0.02 s of scaled time), Update, coroutines,
    /// <see cref="OnFrame"/>, end-of-frame coroutines, then the destroys of the frame.
    /// </summary>
    public static class Host
    {
        public const int FrameRate = 30;

        /// <summary>Raised once a frame after Update and the coroutines (DOTween advances here).</summary>
        public static event Action OnFrame;

        internal static readonly List<Transform> Roots = new List<Transform>();
        private static readonly List<MonoBehaviour> _mBehaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _mCoroutines = new List<Coroutine>();
        private static readonly List<(Object obj, double time)> _mDestroys = new List<(Object, double)>();
        private static bool _mInEndOfFrame;

        // ---------------------------------------------------------------- scene lists

        internal static void Register(MonoBehaviour mb)
        {
            if (!_mBehaviours.Contains(mb)) _mBehaviours.Add(mb);
        }

        /// <summary>Every object of the scene, roots in order, depth first, inactive ones too.</summary>
        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (Transform r in Roots.ToArray())
                foreach (GameObject go in GameObject.Walk(r.gameObject, true))
                    yield return go;
        }

        /// <summary>The object at "Root/child/..." (exact names, nothing made); null if absent.</summary>
        internal static Transform FindPath(string path)
        {
            string[] parts = path.Split('/');
            foreach (Transform r in Roots)
            {
                if (r._destroyed || r.gameObject.name != parts[0]) continue;
                Transform t = r;
                for (int i = 1; i < parts.Length && (object)t != null; i++) t = t.FindChildExact(parts[i]);
                if ((object)t != null) return t;
            }
            return null;
        }

        internal static string PathOf(Transform t)
        {
            string p = t.gameObject.name;
            for (Transform a = t._parent; (object)a != null; a = a._parent) p = a.gameObject.name + "/" + p;
            return p;
        }

        internal static void PrintException(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
            var lines = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim())
                .Where(l => l.Length > 0 && !l.Contains("System.Reflection") && !l.Contains("InvokeStub_"));
            foreach (string l in lines.Take(3)) Console.WriteLine("  " + l);
        }

        private static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { PrintException(e); }
        }

        // ---------------------------------------------------------------- player loop

        /// <summary>Advances n Update frames (1/30 s of unscaled time each).</summary>
        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) RunFrame();
        }

        private static void RunFrame()
        {
            Time.BeginFrame(1f / FrameRate);

            foreach (MonoBehaviour mb in Live())
            {
                if (mb._started || !mb._awoken || !mb.isActiveAndEnabled) continue;
                mb._started = true;
                mb.Send("Start");
            }

            while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + 1e-9)
            {
                Time.fixedTimeD += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (MonoBehaviour mb in Live())
                    if (mb._started && mb.isActiveAndEnabled) mb.Send("FixedUpdate");
                Safe(() => Physics2D.Step(Time.fixedDeltaTime));
                Time.inFixedStep = false;
            }

            foreach (MonoBehaviour mb in Live())
                if (mb._started && mb.isActiveAndEnabled) mb.Send("Update");

            RunCoroutines(false);

            foreach (MonoBehaviour mb in Live())
                if (mb._started && mb.isActiveAndEnabled) mb.Send("LateUpdate");

            if (OnFrame != null) Safe(() => OnFrame());

            _mInEndOfFrame = true;
            RunCoroutines(true);
            _mInEndOfFrame = false;

            RunDestroys();
        }

        private static MonoBehaviour[] Live()
        {
            _mBehaviours.RemoveAll(b => b._destroyed);
            return _mBehaviours.ToArray();
        }

        /// <summary>Sends OnApplicationQuit to every behaviour of the scene (that has been awoken).</summary>
        internal static void Quit()
        {
            foreach (MonoBehaviour mb in Live())
                if (mb._awoken) mb.Send("OnApplicationQuit");
        }

        // ---------------------------------------------------------------- destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            _mDestroys.Add((obj, Time.timeD + Math.Max(0f, delay)));
        }

        private static void RunDestroys()
        {
            var due = _mDestroys.Where(d => d.time <= Time.timeD + 1e-9).ToList();
            _mDestroys.RemoveAll(d => d.time <= Time.timeD + 1e-9);
            foreach (var d in due) Safe(() => Object.DestroyNow(d.obj));
        }

        // ---------------------------------------------------------------- coroutines

        internal static void StartCoroutineNow(Coroutine co)
        {
            _mCoroutines.Add(co);
            Step(co);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in _mCoroutines.ToArray())
            {
                if (co.finished || co.owner._destroyed) { co.finished = true; continue; }
                if (co.endOfFrame != endOfFrame) continue;
                if (co.resumeFrame > Time.frameCount) continue;
                Step(co);
            }
            _mCoroutines.RemoveAll(c => c.finished);
        }

        /// <summary>Runs the coroutine to its next yield and notes what it waits for.</summary>
        private static void Step(Coroutine co)
        {
            co.endOfFrame = false;
            if (co.finished) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e)
            {
                PrintException(e);
                Finish(co);
                return;
            }
            if (co.finished) return;
            if (!more) { Finish(co); return; }
            co.resumeFrame = Time.frameCount + 1;
            if (co.routine.Current is WaitForEndOfFrame)
            {
                co.endOfFrame = true;
                co.resumeFrame = _mInEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.finished = true;
            co.owner._coroutines.Remove(co);
        }

        // ---------------------------------------------------------------- the text host

        /// <summary>
        /// Runs one frame, then reads commands until the end of input or "quit", then sends OnApplicationQuit.
        /// </summary>
        public static void Run(TextReader input)
        {
            RunFrames(1);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                int hash = line.IndexOf('#');
                if (hash >= 0) line = line.Substring(0, hash);
                string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (a.Length == 0) continue;
                // A PATH or NAME may hold spaces ("greyStar (1)"): it runs to the end of the line
                // (for scroll, up to its last word).
                int words = a[0] == "tap" ? 3 : 1;
                if (a.Length > words + 1 && a[0] != "wait")
                {
                    string rest = string.Join(" ", a, words, a[0] == "scroll" ? a.Length - words - 1 : a.Length - words);
                    a = a.Take(words).Append(rest).Concat(a[0] == "scroll" ? new[] { a[a.Length - 1] } : new string[0]).ToArray();
                }
                if (a[0] == "quit") break;
                try { Command(a); }
                catch (Exception e) { PrintException(e); }
                Console.Out.Flush();
            }
            Quit();
            Console.Out.Flush();
        }

        private static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        private static GameObject Obj(string path)
        {
            Transform t = FindPath(path);
            if ((object)t == null) Console.WriteLine("no such object: " + path);
            return (object)t == null ? null : t.gameObject;
        }

        private static void Command(string[] a)
        {
            GameObject go;
            switch (a[0])
            {
                case "wait":
                    RunFrames((int)Math.Round(F(a[1]) * FrameRate));
                    break;
                case "click":
                    if ((go = Obj(a[1])) != null) HostPointer.Click(go);
                    break;
                case "press":
                    if ((go = Obj(a[1])) != null) HostPointer.Press(go);
                    break;
                case "release":
                    if ((go = Obj(a[1])) != null) HostPointer.Release(go);
                    break;
                case "tap":
                    go = null;
                    if (a.Length > 3 && (go = Obj(a[3])) == null) break;
                    HostPointer.Tap(F(a[1]), F(a[2]), go);
                    break;
                case "scroll":
                    if ((go = Obj(a[1])) != null) HostPointer.Scroll(go, F(a[2]));
                    break;
                case "show":
                    Show(a.Length > 1 ? a[1] : null);
                    break;
                case "find":
                    foreach (GameObject o in AllSceneObjects())
                        if (o.name == a[1] && o.activeInHierarchy)
                        {
                            Vector3 p = o.transform.position;
                            Console.WriteLine(PathOf(o.transform) + " (" + N(p.x) + ", " + N(p.y) + ", " + N(p.z) + ")");
                        }
                    break;
                default:
                    Console.WriteLine("unknown command: " + a[0]);
                    break;
            }
        }

        private static string N(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }

        private static void Show(string path)
        {
            IEnumerable<GameObject> roots;
            if (path == null) roots = Roots.ToArray().Select(r => r.gameObject);
            else
            {
                GameObject go = Obj(path);
                if (go == null) return;
                roots = new[] { go };
            }
            foreach (GameObject root in roots)
                foreach (GameObject o in GameObject.Walk(root, false))
                {
                    if (!o.activeInHierarchy) continue;
                    foreach (Component c in o._components)
                        if (c is UI.Text text && !c._destroyed && text.enabled)
                            Console.WriteLine(PathOf(o.transform) + " = " + text.text);
                }
        }
    }
}
