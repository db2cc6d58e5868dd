/*
 * Reports a message together with its exception, returning an awaitable Task.
 */
using System;
using System.Threading.Tasks;

namespace MyTV.Core.Contracts
{
	public interface ICrashReporter
	{
		Task ReportAsync(string message, Exception ex);
	}
}
