using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dorrimex.Async
{
    /// <summary>
    /// Steps run in order: each step's action runs once the step before it says it is done; the
    /// check is made once a frame.
    /// </summary>
    public class AsyncTask
    {
        private readonly List<KeyValuePair<Action, Func<bool>>> _steps = new List<KeyValuePair<Action, Func<bool>>>();

        public AsyncTask Append(Action action, Func<bool> isDone)
        {
            _steps.Add(new KeyValuePair<Action, Func<bool>>(action, isDone));
            return this;
        }

        /// <summary>
        /// Runs the steps as a coroutine of host, so they end when host's object is deactivated.
        /// </summary>
        public void Execute(MonoBehaviour host)
        {
            host.StartCoroutine(_execute());
        }

        private IEnumerator _execute()
        {
            foreach (var step in _steps)
            {
                step.Key();
                while (!step.Value())
                {
                    yield return null;
                }
            }
        }
    }
}
