using Xunit;

// The app keeps its IoC provider in a static (Mvx.IoCProvider), as on the phone: one app at a
// time, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
