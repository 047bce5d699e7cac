/*
 * Exercises SmartCoroutine on a simulated engine loop. Each test resets EngineLoop and installs a
 * fresh MonoBehaviour host before starting anything, then runs frames or simulated seconds and
 * checks the order of recorded steps. Nested enumerators must be awaited in place. A yield of an
 * unsupported value ends the coroutine and logs an exception. Delayed and interval runs are timed
 * in simulated seconds, and test mode steps enumerators by hand with no host at all.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Util;
using Xunit;

namespace Dalritro.Tests
{
    /// <summary>
    /// Classes in the same xUnit collection never run in parallel, so tests that share the static
    /// engine loop cannot interleave.
    /// </summary>
    [Collection("Engine")]
    public class SmartCoroutineTests
    {
        /// <summary>
        /// An empty component whose only job is to give SmartCoroutine.Setup something on a
        /// GameObject to run coroutines on.
        /// </summary>
        private class Ticker : MonoBehaviour
        {
        }

        /// <summary>
        /// xUnit builds a new class instance per test, so each test starts with an empty step log.
        /// </summary>
        private readonly List<string> steps = new List<string>();

        public SmartCoroutineTests()
        {
            // Reset runs first so that the host is created on a freshly reset loop.
            EngineLoop.Reset();
            SmartCoroutine.Setup(new GameObject("ticker").AddComponent<Ticker>());
        }

        private IEnumerator Inner()
        {
            steps.Add("inner");
            yield return null;
            steps.Add("inner done");
        }

        /// <summary>
        /// then is yielded after Inner finishes: null waits one frame, while any other value checks
        /// how unsupported yields are handled, so "outer done" is recorded only when then is
        /// accepted.
        /// </summary>
        private IEnumerator Outer(object then = null)
        {
            steps.Add("outer");
            yield return Inner();
            yield return then;
            steps.Add("outer done");
        }

        [Fact]
        public void StartWaitsForNestedEnumeratorsAndEndsOnAWrongYield()
        {
            Assert.True(SmartCoroutine.Initialized());
            SmartCoroutine.StartGlobal(Outer());
            EngineLoop.RunFrames(5);
            // The order shows that Inner ran to its end, across its one-frame yield, before Outer
            // continued.
            Assert.Equal(new[] { "outer", "inner", "inner done", "outer done" }, steps);

            var errors = new List<string>();
            Application.LogCallback onLog = (message, trace, type) => errors.Add(type + " " + message);
            Application.logMessageReceived += onLog;
            steps.Clear();
            // Yielding the integer 5 must stop Outer before "outer done", and the logged exception
            // message carries the value; five frames are enough for both runs.
            SmartCoroutine.StartGlobal(Outer(5));
            EngineLoop.RunFrames(5);
            Application.logMessageReceived -= onLog;
            Assert.Equal(new[] { "outer", "inner", "inner done" }, steps);
            Assert.Contains(errors, e => e.StartsWith("Exception") && e.EndsWith("Wrong corouting instruction: 5"));
        }

        [Fact]
        public void DelayedExecuteRunsOnceTheDelayHasPassed()
        {
            var ran = 0;
            SmartCoroutine.DelayedExecuteGlobal(() => ran++, 1);
            // With a delay of 1 second, nothing runs by 0.85 s, and there is exactly one run once
            // the total reaches 1.15 s.
            EngineLoop.RunFor(0.85f);
            Assert.Equal(0, ran);
            EngineLoop.RunFor(0.3f);
            Assert.Equal(1, ran);
            // A negative delay still waits for one frame, then runs.
            SmartCoroutine.DelayedExecuteGlobal(() => ran++, -5);
            EngineLoop.Frame();
            Assert.Equal(2, ran);
            // Stopping the handle of a pending 0.5 s delay cancels it, and stopping null must not
            // throw; two more seconds then add no run.
            SmartCoroutine.StopGlobal(SmartCoroutine.DelayedExecuteGlobal(() => ran++, 0.5f));
            SmartCoroutine.StopGlobal(null);
            EngineLoop.RunFor(2);
            Assert.Equal(2, ran);
        }

        [Fact]
        public void IntervalWaitsForEachRunBeforeTheNextInterval()
        {
            var starts = new List<float>();
            IEnumerator Run()
            {
                starts.Add(Time.time);
                yield return new WaitForSeconds(0.5f);
            }
            // With arguments 1 and 2 the first start is near 1 s, and later starts come about 2.5
            // s apart, because the 2 s interval counts from the end of each Run's 0.5 s wait; in 7
            // s that gives starts near 1, 3.5 and 6.
            var interval = SmartCoroutine.IntervalExecuteGlobal(Run, 1, 2);
            EngineLoop.RunFor(7);
            Assert.Equal(3, starts.Count);
            Assert.InRange(starts[0], 0.9f, 1.25f);
            Assert.InRange(starts[1] - starts[0], 2.45f, 2.85f);
            Assert.InRange(starts[2] - starts[1], 2.45f, 2.85f);
            // After stopping, five more seconds must add no start.
            SmartCoroutine.StopGlobal(interval);
            EngineLoop.RunFor(5);
            Assert.Equal(3, starts.Count);
        }

        [Fact]
        public void TestModeRunsEnumeratorsWithoutATicker()
        {
            // Test mode needs no host: coroutines queued with StartTest advance only while the
            // enumerator from TestCoroutinesRun is stepped.
            SmartCoroutine.SetupTestMode();
            Assert.True(SmartCoroutine.IsTestMode());
            SmartCoroutine.StartTest(Outer());
            for (var run = SmartCoroutine.TestCoroutinesRun(); run.MoveNext(); )
            {
            }
            Assert.Equal(new[] { "outer", "inner", "inner done", "outer done" }, steps);

            // only finished async operations count towards maxYields
            IEnumerator Loads()
            {
                for (var i = 0; i < 3; i++)
                {
                    yield return null;
                    yield return new AsyncOperation();
                    steps.Add("load " + i);
                }
            }
            steps.Clear();
            SmartCoroutine.StartTest(Loads());
            // With a limit of 2, the run ends when the second AsyncOperation finishes, so only
            // "load 0" is recorded and "load 1" never is.
            for (var run = SmartCoroutine.TestCoroutinesRun(2); run.MoveNext(); )
            {
            }
            Assert.Equal(new[] { "load 0" }, steps);

            // The handle returned by StartGlobal, yielded from a test-mode coroutine, is rejected
            // when the run reaches it, with NotSupportedException.
            SmartCoroutine.StartTest(Outer(SmartCoroutine.StartGlobal(Inner())));
            Assert.Throws<NotSupportedException>(() =>
            {
                for (var run = SmartCoroutine.TestCoroutinesRun(); run.MoveNext(); )
                {
                }
            });
        }
    }
}
