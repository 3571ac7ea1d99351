using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules of the game's framework (src/CommonWorkFlow), called in-process.</summary>
    [Collection("InProcess")]
    public class FrameworkTests
    {
        /// <summary>
        /// Counts the hooks. base.OnAnimationEnd is still called, since it is what hides the panel
        /// in the test below.
        /// </summary>
        public class FwPanel : BaseView
        {
            public int exits, ends;
            public override void OnExit() { exits++; }
            public override void OnAnimationEnd() { ends++; base.OnAnimationEnd(); }
        }
        /// <summary>
        /// OpenPanel&lt;T&gt; returns the already open panel of a type, so each stacked panel needs
        /// its own type.
        /// </summary>
        public class FwBottom : FwPanel { }
        public class FwPanelA : FwPanel { }
        public class FwPanelB : FwPanel { }

        public class FwCell : BaseCell<string>
        {
            public string shown;
            public override void UpdateContent(string data) { shown = data; }
        }
        public class FwList : BaseController<string> { }

        [Fact]
        public void EventSentUnderEitherNameReachesTheSameListeners()
        {
            // A unique key, so listeners left from other runs do not hear it. This listener is
            // never removed.
            string key = "FwTest_" + Guid.NewGuid();
            var heard = new System.Collections.Generic.List<(string, CEventObj)>();
            CommonFlowEventMonitor._ins.AddDBKeyEventListener(key, (k, o) => heard.Add((k, o)));
            var a = new CEventObj();
            var b = new CEventObj();

            // The same key goes out through each dispatch route, and both must reach the one
            // listener.
            CEventMonitor<CEventObj>.DisPatchEvent(key, a);
            CommonFlowEventMonitor._ins.DispatchDBEvent(key, b);

            Assert.Equal(new[] { (key, a), (key, b) }, heard);
        }

        [Fact]
        public void SchedulerKeysReplaceCancelAndRepeatAfterTheirDelay()
        {
            var s = new LogicScheduler();
            string log = "";
            s.Schedule(() => log += "old;", 0.5f, "k");
            s.Schedule(() => log += "new;", 1f, "k");      // replaces "old"
            s.Schedule(() => log += "gone;", 0.2f, "c");
            s.UnSchedule("c");
            int ticks = 0;
            Action tick = null;
            // The task reschedules itself under its own key while it runs.
            tick = () => { ticks++; s.Schedule(tick, 0.3f, "loop"); };
            s.Schedule(tick, 0.3f, "loop");

            // At 0.9 s the 1 s task is not due. The tick fires once even though 0.9 spans three of
            // its periods.
            s.Update(0.9f);
            Assert.Equal("", log);                          // 1 s not yet over
            s.Update(0.2f);
            Assert.Equal("new;", log);
            for (int i = 0; i < 10; i++) s.Update(0.3f);
            Assert.Equal("new;", log);
            Assert.Equal(1 + 10, ticks);                    // once a 0.3 s step, never more
        }

        [Fact]
        public void PanelStackReopensWithoutDoublingKeepsBottomAndEndsCloseAfterDelay()
        {
            // Writes one prefab file per panel type, each naming that type as its component, under
            // the run's Resources folder.
            foreach (string n in new[] { nameof(FwBottom), nameof(FwPanelA), nameof(FwPanelB) })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Prefabs", "UI", n + ".prefab.json");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "{\"components\": [{\"type\": \"" + n + "\"}]}");
            }
            // Both singletons are swapped through their statics and restored in finally, so other
            // tests keep the originals.
            FieldInfo pmField = typeof(PanelManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
            object oldPm = pmField.GetValue(null);
            GameController oldGc = GameController._instance;
            var gcObject = new GameObject("FwGameController");
            // The object is inactive, so Awake does not run on the added component.
            gcObject.SetActive(false);                      // no Awake: only its scheduler is used
            GameController gc = gcObject.AddComponent<GameController>();
            gc.mLogicScheduler = new LogicScheduler();
            pmField.SetValue(null, null);                   // a fresh stack
            GameController._instance = gc;
            FwPanel bottom = null, a = null, b = null;
            try
            {
                PanelManager pm = PanelManager.instance;
                bottom = pm.OpenPanel<FwBottom>();
                Assert.Same(bottom, pm.OpenPanel<FwBottom>());
                // Closing with only the bottom on the stack leaves the bottom open.
                pm.CloseCurrentPanel();                     // stacked once: nothing above the bottom
                Assert.True(bottom.gameObject.activeSelf);

                a = pm.OpenPanel<FwPanelA>();
                b = pm.OpenPanel<FwPanelB>();
                // Reopening A moves it above B instead of stacking a second copy.
                Assert.Same(a, pm.OpenPanel<FwPanelA>());   // back on top
                pm.CloseCurrentPanel();
                Assert.False(a.gameObject.activeSelf);
                Assert.True(b.gameObject.activeSelf);
                // The first close hides B. The second finds only the bottom and leaves it.
                pm.CloseCurrentPanel();
                pm.CloseCurrentPanel();
                Assert.False(b.gameObject.activeSelf);
                Assert.True(bottom.gameObject.activeSelf);
                // The bottom never received an OnExit.
                Assert.Equal(0, bottom.exits);

                pm.OpenPanel<FwPanelA>();
                int exits = a.exits, ends = a.ends;
                // OnExit runs at once. The end hook waits for CloseAnimationTime on the
                // GameController's scheduler.
                pm.CloseCurrentPanelWithAnim();
                Assert.Equal(exits + 1, a.exits);
                // 0.05 s early: the panel is still visible. The next 0.1 s ends it.
                gc.mLogicScheduler.Update(PanelManager.CloseAnimationTime - 0.05f);
                Assert.Equal(ends, a.ends);
                Assert.True(a.gameObject.activeSelf);
                gc.mLogicScheduler.Update(0.1f);
                Assert.Equal(ends + 1, a.ends);
                Assert.False(a.gameObject.activeSelf);
            }
            finally
            {
                pmField.SetValue(null, oldPm);
                GameController._instance = oldGc;
                foreach (FwPanel p in new[] { bottom, a, b })
                    if (p != null) UnityEngine.Object.Destroy(p.gameObject);
                UnityEngine.Object.Destroy(gcObject);
            }
        }

        [Fact]
        public void ScrollListMakesOneFilledCellPerItemAndRefillsWithoutMaking()
        {
            var template = new GameObject("ItemCell");
            // The template is inactive so it is never shown as a cell itself.
            template.SetActive(false);
            template.AddComponent<FwCell>();
            FwList list = new GameObject("FwList").AddComponent<FwList>();
            list.cellObject = template;
            // The ScrollRect content is the list's own Viewport/Content, where the cells are made.
            list.GetComponent<ScrollRect>().content = (RectTransform)list.transform.Find("Viewport/Content");
            try
            {
                // Setting CellData makes one cell per item, in item order.
                list.CellData = new[] { "a", "b", "c" };
                Transform content = list.GetComponent<ScrollRect>().content;
                FwCell[] cells = Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<FwCell>()).ToArray();
                Assert.Equal(new[] { "a", "b", "c" }, cells.Select(c => c.shown));
                Assert.Equal(cells, list.CurrentCells.Cast<FwCell>());

                // Only existing cells are refilled: four items fill three cells, the extra item is
                // dropped, and no cell is made.
                list.SetCellDataNotCreate(new[] { "x", "y", "z", "w" });
                Assert.Equal(3, content.childCount);
                Assert.Equal(new[] { "x", "y", "z" }, cells.Select(c => c.shown));
            }
            finally
            {
                UnityEngine.Object.Destroy(list.gameObject);
                UnityEngine.Object.Destroy(template);
            }
        }
    }
}
