using Xunit;

// The parts share one run folder (bin/) and its data files: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
