/*
 * Exception carrying a message plus settable HTTP status diagnostics.
 */
using System;
using System.Net;

namespace CalvivoTcl {
	public class CalvivoTclWebException : Exception {
		#region extra exception diagnostics
		/// <summary>
		/// Not set by the constructor, so it stays zero unless assigned.
		/// </summary>
		public HttpStatusCode StatusCode { get; set; }
		public String StatusDescription { get; set; }
		#endregion//extra exception diagnostics
		public CalvivoTclWebException (String s) : base (s) {
		}
	}
}
