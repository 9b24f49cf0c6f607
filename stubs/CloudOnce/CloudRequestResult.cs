// Stand-in for the CloudOnce cloud-save library: the result its callbacks report. The library sits below the game,
// so it cannot name the game's copy (002_Pribetor/src/Pribetor/CloudOnce/CloudRequestResult.cs); same shape.
using System;

namespace Pribetor.CloudOnce
{
	public class CloudRequestResult<T> where T : new()
	{
		public CloudRequestResult(T result, string error)
		{
			Error = error;
			Result = result;
		}

		public string Error { get; private set; }
		public T Result { get; private set; }
		public bool HasError { get { return !String.IsNullOrEmpty(Error); } }
	}
}
