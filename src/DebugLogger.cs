/*
 * Implements the Caliburn.Micro ILog interface with empty bodies, so every info, warning and error
 * message passed to it is dropped.
 */
using System;
using Caliburn.Micro;

namespace VS2ThemeEditor
{
	class DebugLogger : ILog
	{
		public void Info(string format, params object[] args)
		{}

		public void Warn(string format, params object[] args)
		{}

		public void Error(Exception exception)
		{}
	}
}
