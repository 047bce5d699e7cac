/*
 * Runs coroutines on one shared MonoBehaviour or on a given one, and adds nested chaining, delayed
 * execution and repeating execution. Setup must supply the shared ticker before any Global method
 * is used, and Initialized reports whether it has. SmartCoroutineWorker wraps each enumerator
 * passed to Start, so yielding another IEnumerator runs it as a child coroutine and resumes the
 * parent only when the child ends. A separate test mode keeps enumerators on a stack and steps
 * them by hand through TestCoroutinesRun instead of through Unity's scheduler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Util
{
    // adds in process chaining and setTimeout/setInterval
    public static class SmartCoroutine
    {
        private static MonoBehaviour _coroutineTicker;

        #region Test support

        /// <summary>
        /// Test mode is on once SetupTestMode has created the stack; nothing turns it off.
        /// </summary>
        public static bool IsTestMode()
        {
            return enumStack != null;
        }

        private static Stack<IEnumerator> enumStack;

        public static void SetupTestMode()
        {
            enumStack = new Stack<IEnumerator>();
        }

        /// <summary>
        /// Runs stacked enumerators depth-first. A yielded IEnumerator pushes its parent back onto
        /// the stack and runs in the parent's place; when it finishes, the next pop resumes the
        /// parent. Yields null after each step so the caller advances a frame. step counts only
        /// completed AsyncOperation waits, and the run stops once step reaches maxYields.
        /// </summary>
        public static IEnumerator TestCoroutinesRun(int maxYields = 1000)
        {
            int step = 0;
            while (enumStack.Count > 0)
            {

                // Pop the next enumerator off the stack
                var activeEnum = enumStack.Pop();

                if (activeEnum != null)
                {
                    while (activeEnum.MoveNext())
                    {

                        // If the yielding enumerator is a nested enumerator, push the current enumerator
                        // back onto the stack (to be returned to later), then push the nested enumerator
                        // onto the stack, and start running it.
                        if (activeEnum.Current is IEnumerator)
                        {
                            enumStack.Push(activeEnum);
                            activeEnum = activeEnum.Current as IEnumerator;
                        }

                        // Pulling these out because we need to handle below
                        else if (activeEnum.Current is Coroutine)
                        {
                            throw new NotSupportedException("RunCoroutineWithoutYields can not be used with an IEnumerator that calls StartCoroutine inside itself.");
                        }
                        else if (activeEnum.Current is AsyncOperation op)
                        {
                            //pull the async operations off
                            while (!op.isDone)
                            {
                                // Polls the operation, yielding and sleeping 10 ms on each pass,
                                // until Unity reports it done.
                                yield return null;
                                System.Threading.Thread.Sleep(10);
                            }
                            step++;
                        }

                        if (step >= maxYields)
                            yield break;
                        yield return null;
                    }
                }
            }
        }

        /// <summary>
        /// Must follow SetupTestMode, because the stack is null before that call.
        /// </summary>
        public static void StartTest(IEnumerator enumerator)
        {
            enumStack.Push(enumerator);
        }
        #endregion

        public static void Setup(MonoBehaviour ticker)
        {
            _coroutineTicker = ticker;
        }

        public static Coroutine StartGlobal(IEnumerator enumerator)
        {
            return Start(_coroutineTicker, enumerator);
        }

        /// <summary>
        /// A null handle is ignored.
        /// </summary>
        public static void StopGlobal(Coroutine coroutine)
        {
            if (coroutine == null) { return; }
            _coroutineTicker.StopCoroutine(coroutine);
        }

        public static Coroutine Start(MonoBehaviour ticker, IEnumerator enumerator)
        {
            return ticker.StartCoroutine(SmartCoroutineWorker(ticker, enumerator));
        }

        /// <summary>
        /// A yielded IEnumerator is started through Start, so it is wrapped as well, and the parent
        /// yields the resulting Coroutine, which Unity waits on before resuming the parent. null,
        /// YieldInstruction and WWW pass through to Unity; anything else, such as a yielded number,
        /// throws.
        /// </summary>
        public static IEnumerator SmartCoroutineWorker(MonoBehaviour ticker, IEnumerator enumerator)
        {
            while (enumerator.MoveNext())
            {
                object yieldedValue = enumerator.Current;
                var innerEnumerator = yieldedValue as IEnumerator;
                if (innerEnumerator != null)
                {
                    yield return Start(ticker, innerEnumerator);
                }
                else if (yieldedValue == null || yieldedValue is YieldInstruction || yieldedValue is WWW)
                {
                    yield return yieldedValue;
                }
                else
                {
                    throw new Exception("Wrong corouting instruction: " + yieldedValue);
                }
            }
            yield break;
        }

        public static Coroutine DelayedExecute(MonoBehaviour ticker, Action action, float delaySeconds)
        {
            return Start(ticker, SetTimeoutCoroutine(action, delaySeconds));
        }

        public static Coroutine DelayedExecuteGlobal(Action action, float delaySeconds)
        {
            return Start(_coroutineTicker, SetTimeoutCoroutine(action, delaySeconds));
        }

        private static IEnumerator SetTimeoutCoroutine(Action action, float seconds)
        {
            // Negative delays are clamped to zero.
            yield return new WaitForSeconds(Mathf.Max(0f, seconds));
            action();
            yield break;
        }

        public static Coroutine IntervalExecuteGlobal(Func<IEnumerator> coroutine, float delay, float interval)
        {
            return Start(_coroutineTicker, SetIntervalCoroutineInner(coroutine, delay, interval));
        }

        public static Coroutine IntervalExecute(MonoBehaviour ticker, Func<IEnumerator> coroutine, float delay, float interval)
        {
            return Start(ticker, SetIntervalCoroutineInner(coroutine, delay, interval));
        }

        /// <summary>
        /// Waits for delay, then repeats forever: run a fresh coroutine from the factory to its
        /// end, then wait for interval. With delay 1 and interval 5, the first run starts at about
        /// 1 s, and each later run starts 5 s after the previous one finishes. It ends only when
        /// the returned Coroutine is stopped.
        /// </summary>
        private static IEnumerator SetIntervalCoroutineInner(Func<IEnumerator> coroutine, float delay, float interval)
        {
            yield return new WaitForSeconds(Mathf.Max(0f, delay));
            while (true)
            {
                yield return coroutine();
                yield return new WaitForSeconds(Mathf.Max(0f, interval));
            }
        }

        // this is useful for running a bunch of calls in response to an event

        public static IEnumerator And(params Func<object>[] subFuncs)
        {

            // Calls each function in order and yields its result. When started through Start, an
            // IEnumerator result finishes before the next function is called, and every result
            // must be a value the worker accepts.
            foreach (Func<object> subFunc in subFuncs)
            {
                yield return subFunc();
            }
        }

        public static bool Initialized()
        {
            return _coroutineTicker != null;
        }
    }
}
