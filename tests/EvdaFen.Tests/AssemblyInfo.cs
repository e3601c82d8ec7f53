using Xunit;

// The libEvdaFen stand-in keeps one in-process service for the whole test run, so the tests run
// one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
