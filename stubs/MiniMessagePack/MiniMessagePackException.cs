// Stand-in for the MiniMessagePack library: the exception thrown for a reply that cannot be read.
using System;

namespace MiniMessagePack
{
	public class MiniMessagePackException : Exception
	{
		public MiniMessagePackException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
