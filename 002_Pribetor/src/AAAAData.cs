/*
 * Holds a response type with one float list; reading apiId on the wrapper always throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AAAAData : BaseAPI<AAAAData.ResponseData>
{
	public override string apiId { get { throw new NotSupportedException(); } }

	#region ResponseData
	public class ResponseData : ResponseDataBase
	{
		public List<float> Float;
	}
	#endregion
}
