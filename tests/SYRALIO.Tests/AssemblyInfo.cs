using Xunit;

// The panels share static state (the licence flag) and WinForms wants one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
