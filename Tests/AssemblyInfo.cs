// The forms share one user interface thread state under Mono: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
