using Xunit;

// The engine keeps its agents and global data in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
