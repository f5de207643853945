using Xunit;

// The stand-in's application state and FormData are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
