/*
 * Exposes an extension dictionary and an Override method from string to string.
 */
using System.Collections.Generic;

namespace MyTV.Core.Contracts
{
	public interface IFileExtensionOverride
	{
		IDictionary<string, string> Extensions { get; }
		string Override(string value);
	}
}
