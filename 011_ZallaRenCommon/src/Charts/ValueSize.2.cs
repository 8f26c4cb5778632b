/*
 * Immutable record pairing a comparable struct value with a coordinate and radius.
 */
using System;

namespace ZallaRen.Common.Charts;

public readonly record struct ValueSize<TValue>(
	TValue Value,
	double Coordinate,
	double Radius) where TValue : struct, IComparable<TValue>;
