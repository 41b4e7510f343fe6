// The stand-in's world is one static player: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
