/*
 * Pairs a result of type T with an error string, and derives HasError from whether that string is
 * null or empty.
 */
using UnityEngine;
using System;

using Pribetor;
using Pribetor.CloudOnce;
using Pribetor.CloudOnce.Internal;
using Pribetor.CloudOnce.CloudPrefs;


namespace Pribetor.CloudOnce
{
    /// <summary>
    /// Generic for containing request information.
    /// </summary>
    public class CloudRequestResult<T> where T : new()
    {
        public CloudRequestResult(T result)
        {
            // Error is set to string.Empty, not null, so HasError reads false.
            Error = string.Empty;
            Result = result;
        }

        /// <summary>
        /// Passing a null or empty error here also gives HasError false, even though this overload
        /// takes an error.
        /// </summary>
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
