// Site.Current builds the one in-process site on first use and is not safe to enter from two
// test classes at once, so the classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
