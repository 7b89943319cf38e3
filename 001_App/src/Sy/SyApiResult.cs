/*
 * Pairs a response's parsed Hashtable with its raw text, both fixed at construction.
 */
using System.Collections;

namespace Sy
{
	public class SyApiResult
	{
		public Hashtable Result { get; private set; }
		public string RawResult { get; private set; }

		public SyApiResult(Hashtable result, string rawResult)
		{
			Result = result;
			RawResult = rawResult;
		}
	}
}
