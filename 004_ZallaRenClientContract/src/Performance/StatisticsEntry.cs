/*
 * Immutable record pairing a name with its view and interaction counts.
 */
namespace ZallaRen.ClientContract.Performance;

public sealed record StatisticsEntry(string Name, int Views, int Interactions);
