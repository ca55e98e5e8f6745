// Site starts one in-process host on first use and is not safe to start from two test classes at
// once, so the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
