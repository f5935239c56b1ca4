/*
 * Exception type that carries only a message, with no extra diagnostic fields.
 */
using System;

namespace CalvivoTcl {
	public class CalvivoTclAuthenticationFailedException : Exception {
		public CalvivoTclAuthenticationFailedException (String s) : base (s) {
		}
	}
}
