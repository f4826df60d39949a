/*
 * Checks small stand-alone components one at a time: key binding and rebinding, a turning
 * decoration, a scrolling texture offset, a button's press scale, timed and stepped
 * ProcessFunction callbacks, and the restore button's log entry. Each test starts from Play.Start,
 * builds its component on a new GameObject, and moves time forward with Play.Frames or
 * Play.Seconds. It then reads the result from the object's transform, its material, a counter or
 * Play.Log.
 */
using System.Collections.Generic;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SmallPartsTests
    {
        [Fact]
        public void ABoundKeyRunsItsActionAndARebindMovesItToTheNewKey()
        {
            Play.Start();
            int runs = 0;
            MyActionHandler handler = new MyActionHandler().Creat().BindingKeyValue(KeyCode.A, () => runs++);
            MyTestBehaviour.BindingKeycodeEvent(handler.currentKey, _ => handler.currentAction());
            UnityHost.PressKey(KeyCode.A);
            Play.Frames(2);
            UnityHost.PressKey(KeyCode.B);
            Play.Frames(1);
            // Only the press of A, the bound key, reaches the action, so runs is 1 after both
            // presses.
            Assert.Equal(1, runs);

            // After the rebind, a press of A no longer runs the action and a press of B does, so
            // runs rises by one to 2.
            MyTestBehaviour.ReBinding(handler.ReplaceKey(KeyCode.B).currentKey, _ => handler.currentAction());
            UnityHost.PressKey(KeyCode.A);
            Play.Frames(1);
            UnityHost.PressKey(KeyCode.B);
            Play.Frames(1);
            Assert.Equal(2, runs);
        }

        [Fact]
        public void TheWheelDecorationTurnsFortyDegreesASecondWithoutStopping()
        {
            Play.Start();
            Transform wheel = new GameObject("Rota").AddComponent<WheelRota>().transform;
            Play.Seconds(1.5f);
            // 1.5 s at 40 degrees per second gives 60, and the last argument rounds the comparison
            // to whole degrees.
            Assert.Equal(60f, wheel.eulerAngles.z, 0);
            Play.Seconds(3);
            // After 4.5 s in total the angle is 180, so the wheel kept turning past the first
            // reading.
            Assert.Equal(180f, wheel.eulerAngles.z, 0);
        }

        [Fact]
        public void TheScrollingTextureOffsetMovesAtItsSpeed()
        {
            Play.Start();
            testuv uv = new GameObject("Water").AddComponent<testuv>();
            uv.Speed = new Vector2(0.5f, 0.25f);
            Play.Seconds(2);
            Vector2 offset = uv.GetComponent<Renderer>().materials[0].GetTextureOffset("_MainTex");
            // The offset moves against Speed, so 2 s at 0.5 and 0.25 per second gives -1 and -0.5.
            Assert.Equal(-1f, offset.x, 2);
            Assert.Equal(-0.5f, offset.y, 2);
        }

        [Fact]
        public void APressedButtonGrowsAndShrinksBackOnRelease()
        {
            Play.Start();
            PopBtn btn = new GameObject("Btn").AddComponent<PopBtn>();
            btn.OnPointerDown(new PointerEventData());
            Play.Seconds(0.1f);
            Assert.Equal(1.2f, btn.transform.localScale.x, 3);
            btn.OnPointerUp(new PointerEventData());
            Play.Frames(2);
            // A press and a release in the same frame must still leave the scale back at 1.
            btn.OnPointerDown(new PointerEventData());
            btn.OnPointerUp(new PointerEventData());
            Play.Seconds(0.1f);
            Assert.Equal(1f, btn.transform.localScale.x, 3);
        }

        [Fact]
        public void AProcessFunctionWaitsItsDelayThenStepsToItsEndAndLeavesTheDelegate()
        {
            Play.Start();
            List<float> steps = new List<float>();
            int delayed = 0, stepped = 0;
            new ProcessFunction(1f, () => delayed++);
            new ProcessFunction(0.5f, 0f, 10f, 1f, steps.Add, () => stepped++);
            Play.Seconds(0.45f);
            Assert.Equal(0, delayed);
            Assert.Empty(steps);
            // After 1.1 s in total the 1 s delay has passed, and the stepper is 0.6 s past its 0.5
            // s delay, so its last value lies near 6 of 10.
            Play.Seconds(0.65f);
            Assert.Equal(1, delayed);
            Assert.InRange(steps[steps.Count - 1], 5f, 7f);
            Play.Seconds(0.5f);
            Assert.Equal(1, stepped);
            Assert.Equal(10f, steps[steps.Count - 1]);
            Assert.Equal(steps.Count, steps.FindAll(v => v >= 0f && v <= 10f).Count);
            int count = steps.Count;
            Play.Seconds(1);
            // A further second changes nothing: each callback has run once and no step is added
            // after the end.
            Assert.Equal((1, 1, count), (delayed, stepped, steps.Count));
        }

        [Fact]
        public void TheRestoreButtonLogsTheRestore()
        {
            Play.Start();
            IosRestoreItem item = new GameObject("Restore").AddComponent<IosRestoreItem>();
            Play.Frames(1);
            item.m_RestoreBtn.onClick.Invoke();
            Assert.Contains("OnClickRestore", Play.Log);
        }
    }
}
