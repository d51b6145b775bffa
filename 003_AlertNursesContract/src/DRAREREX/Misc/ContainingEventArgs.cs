/*
 * Wraps one event payload of type T; ToString forwards to that payload.
 */
using System;

namespace DRAREREX.Misc
{
	public class ContainingEventArgs<T> : EventArgs
	{
		public ContainingEventArgs(T data)
		{
			Data = data;
		}

		public T Data { get; private set; }

		public override string ToString()
		{
			return Data.ToString();
		}
	}
}
