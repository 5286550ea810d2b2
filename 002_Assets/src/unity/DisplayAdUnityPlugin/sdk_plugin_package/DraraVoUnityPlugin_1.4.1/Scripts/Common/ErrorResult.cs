/*
 * Event payload carrying the error code and message Java reports for a failed ad load.
 */
using UnityEngine;

namespace DraraVo.Common
{
	public class ErrorResult : System.EventArgs
	{
		public ErrorResult()
		{}
		public string errorMessage { get; set; }
		public int errorCode { get; set; }
	}
	
	
}
