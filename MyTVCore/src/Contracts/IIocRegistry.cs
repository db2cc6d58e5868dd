/*
 * Registers services into an MvvmCross IoC provider in two calls: core, with optional extra
 * profile types, and native.
 */
using System;
using System.Collections.Generic;
using MvvmCross.IoC;

namespace MyTV.Core.Contracts
{
	public interface IIocRegistry
	{
		void RegisterCore(IMvxIoCProvider iocProvider, IEnumerable<Type> additionalProfiles = default);
		void RegisterNative(IMvxIoCProvider iocProvider);
	}
}
