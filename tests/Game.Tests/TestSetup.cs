using Xunit;

// The engine stand-in holds the scene, time and objects statically: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
