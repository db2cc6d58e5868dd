// The app keeps its container in MvvmCross's static Mvx.IoCProvider, so two hosts at once would
// share it: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
