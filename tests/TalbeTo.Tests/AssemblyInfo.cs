using Xunit;

// The program's parts are singletons (Reader, Router, GpsTracker, ...): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
