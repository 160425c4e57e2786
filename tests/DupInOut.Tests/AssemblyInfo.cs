using Xunit;

// The program keeps its state in static classes (Definitions, Settings, ActivationValidation)
[assembly: CollectionBehavior(DisableTestParallelization = true)]
