/*
 * An on-boarding element known by a string Identifier and placed by Direction.
 */
using MyTV.Core.Enums;

namespace MyTV.Core.Contracts
{
	public interface IOnBoardingChildView
	{
		OnBoardingTargetDirection Direction { get; }
		string Identifier { get; }
	}
}
