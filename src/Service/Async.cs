using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DALRITRO.Client;

namespace Service
{
	/// <summary>
	/// One remote call, sent when it is constructed. The answer reaches the callbacks on the main
	/// thread, from the coroutine ticker; a callback registered after the answer runs at once.
	/// </summary>
	public class Async<T>
	{
		private bool _done;
		private string _error;
		private T _result;
		private Action<T> _onSuccess;
		private Action<string> _onFail;

		public Async(UserClient client, string service, string method, object[] args)
		{
			if (AsyncParams.InstantFail)
			{
				Fail("Instant fail: " + service + "." + method);
				return;
			}
			client.Call(service, method, args, Succeed, Fail);
		}

		public Async<T> OnSuccess(Action<T> callback)
		{
			if (!_done)
			{
				_onSuccess += callback;
			}
			else if (_error == null)
			{
				callback(_result);
			}
			return this;
		}

		public Async<T> OnFail(Action<string> callback)
		{
			if (!_done)
			{
				_onFail += callback;
			}
			else if (_error != null)
			{
				callback(_error);
			}
			return this;
		}

		private void Succeed(object result)
		{
			_result = result == null ? default(T) : (T) Cast(result);
			_done = true;
			if (_onSuccess != null)
			{
				_onSuccess(_result);
			}
		}

		/// <summary>
		/// A list, set or dictionary is read with object elements: they are copied into the T the call names.
		/// </summary>
		private static object Cast(object result)
		{
			if (result is T || !(result is IEnumerable))
			{
				return result;
			}
			object cast = Activator.CreateInstance(typeof(T));
			MethodInfo add = typeof(T).GetMethod("Add");
			foreach (object item in (IEnumerable) result)
			{
				add.Invoke(cast, item is KeyValuePair<object, object> pair ? new[] { pair.Key, pair.Value } : new[] { item });
			}
			return cast;
		}

		private void Fail(string error)
		{
			_error = error;
			_done = true;
			if (_onFail != null)
			{
				_onFail(error);
			}
		}
	}
}
