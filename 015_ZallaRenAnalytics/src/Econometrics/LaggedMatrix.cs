using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using ZallaRen.Common.Numerics;
using ZallaRen.Common.Utilities;
using ZallaRen.Numerical;
using ZallaRen.Numerical.Matrices;

namespace ZallaRen.Analytics.Econometrics
{
	/// <summary>
	/// This is a matrix implementation used for performing linear regressions, where explanatory
	/// variables can be lagged to represent time series models within the normal linear regression
	/// form.
	/// </summary>
	/// <remarks><para>This class is designed to facilitate complex multivariate time-series analysis,
	/// with particular regard for the Vector Autoregegression (VAR) and Vector Error-Correction (VECM)
	/// models which require an expressive approach to dealing with variables and their lags.</para>
	/// <para>The construct itself is simply a logical object that defines lagged vectors as
	/// matrix elements, and the column metadata keeps information on the variables which column refers to.</para></remarks>
	/// <seealso href="https://en.wikipedia.org/wiki/Vector_autoregression">Vector autoregression</seealso>
	/// <seealso href="https://en.wikipedia.org/wiki/Error_correction_model#Multivariate_cointegration">Vector error correction model with multivariate cointegration</seealso>
	public class LaggedMatrix : ITallMatrix
	{
		/// <summary>
		/// Creates a new LaggedMatrix with a structure determined by the passed metadata collection.
		/// </summary>
		/// <param name="metadata">A collection containing metadata to define the external lags.</param>
		/// <remarks><para>The underlying vectors are not copied, so using the vectors outside
		/// of the matrix may change the underlying data. The recommendation is therefore to treat
		/// the matrix and its supplied vectors as immutable structures once generated.</para>
		/// <para>The matrix generation algorithm assumes that the external variable vectors are
		/// correctly ordered, so that in case there is a negative lag,
		/// the oldest data will be last (position highest).</para></remarks>
		public LaggedMatrix(IEnumerable<VectorAutoregressionVariableMetadata> metadata)
		{
			// These sentinels are replaced by the first metadatum. With an empty collection,
			// MaxLag stays Int32.MinValue, MinLag Int32.MaxValue and RowCount Int32.MaxValue.
			MaxLag = Int32.MinValue; // variable contains minimum value
			MinLag = Int32.MaxValue; // variable contains maximum value
			RowCount = Int32.MaxValue; // calculated true value

			// Materialised once so the sequence is enumerated a single time; an array passed in is
			// reused as it is.
			var metadataArray = metadata as VectorAutoregressionVariableMetadata[] ?? metadata.ToArray();

			foreach (var metadatum in metadataArray)
			{
				if (MaxLag < metadatum.Lag)
				{
					MaxLag = metadatum.Lag;
				}

				if (MinLag > metadatum.Lag)
				{
					MinLag = metadatum.Lag;
				}

				// RowCount ends as the smallest Count, less any lead (negative lag), over all columns,
				// less MaxLag; for lengths 10 with lags 0 and 2, that is 8, and with lags -1 and 1 also 8.
				var localRows = (metadatum.Vector.Count + Math.Min(metadatum.Lag, 0));

				if (localRows < RowCount)
				{
					RowCount = localRows;
				}
			}

			if (metadataArray.Length > 0)
			{
				RowCount -= MaxLag;
			}

			// ToArray always makes a new array, so a caller's array is not shared, but the
			// metadata objects in it are.
			ColumnData = metadataArray.ToArray();
		}

		/// <summary>
		/// Creates a deep copy internally of another instance.
		/// </summary>
		/// <param name="matrix">The LaggedMatrix to deep copy.</param>
		public LaggedMatrix(LaggedMatrix matrix)
		{
			RowCount = matrix.RowCount;
			// Each metadatum is copied, so Set calls on the copy do not reach the source. The
			// variable and lag lists below are shared references.
			ColumnData = matrix.ColumnData.Select(x => new VectorAutoregressionVariableMetadata(x)).ToArray();
			EndogenousVariables = matrix.EndogenousVariables;
			DeterministicVariables = matrix.DeterministicVariables;
			ExogenousVariables = matrix.ExogenousVariables;
			EndogenousLagsList = matrix.EndogenousLagsList;
			DeterministicLagsList = matrix.DeterministicLagsList;
			ExogenousLagsList = matrix.ExogenousLagsList;
			MinLag = matrix.MinLag;
			MaxLag = matrix.MaxLag;
		}

		/// <summary>
		/// Creates a LaggedMatrix from a collection of <see cref="Vector"/>s and their corresponding difference and lags.
		/// </summary>
		/// <param name="vectors">A list of vectors, each being a variable in the regression.</param>
		/// <param name="types">The variable type for each corresponding vector.</param>
		/// <param name="diffsList">A list in which each element has a number of difference orders,
		/// that should be computed for the respective vector.</param>
		/// <param name="lagsLists">A list in which each element has a number of lag orders,
		/// that should be computed for the respective vector. The lag orders list must have
		/// the same number of elements as the differences list at the same index, since these
		/// two values belong together.</param>
		/// <param name="intercept">Whether to include an intercept term.</param>
		/// <param name="trend">Whether to include the linear trend term.</param>
		/// <remarks><para>The underlying vectors are not copied, so using the vectors outside
		/// of the matrix may change the underlying data. The recommendation is therefore to treat
		/// the matrix and its supplied vectors as immutable structures once generated.</para>
		/// <para>The matrix generation algorithm assumes that the external variable vectors are
		/// correctly ordered, so that in case there is a negative lag,
		/// the oldest data will be last (position highest).</para></remarks>
		public LaggedMatrix(IList<Vector> vectors, IList<VariableType> types, IList<int[]> diffsList,
			IList<IList<int[]>> lagsLists, bool intercept, bool trend)
		{
			// All external variables must be of equal length :
			for (int i = 1; i < vectors.Count; i++)
			{
				if (vectors[i].Count != vectors[0].Count)
				{
					throw new ArgumentException($"All variables must be of equal length", nameof(vectors));
				}
			}
			
			var rawRows = vectors[0].Count; // The length of the vectors being lagged.
			// The highest difference order over every variable. Each int[] must be non-empty, or
			// Max throws InvalidOperationException.
			var maxDiffOffset = diffsList.Select(x => x.Max()).Max();
			var localMetadata = new List<VectorAutoregressionVariableMetadata>();

			for (var variableIndex = 0; variableIndex < vectors.Count; variableIndex++)
			{
				var differences = diffsList[variableIndex];
				var vector = vectors[variableIndex];
				var lags = lagsLists[variableIndex];
				var variableType = types[variableIndex];

				for (var j = 0; j < differences.Length; ++j)
				{
					var diffOffset = differences[j];
					// Variables differenced fewer times skip maxDiffOffset - diffOffset leading
					// elements; with orders 0 and 2, the level vector skips 2. The intercept and
					// trend below are built with length rawRows - maxDiffOffset.
					var dVector = vector.Difference(diffOffset).Skip(maxDiffOffset - diffOffset);
					// lags[j] belongs to differences[j], so both lists need the same length for
					// each variable.
					foreach (var lag in lags[j])
					{
						// MaxLag starts at its default 0 here, so negative lags never lower it.
						if (MaxLag < lag)
						{
							MaxLag = lag;
						}
						
						localMetadata.Add(new VectorAutoregressionVariableMetadata(variableType,
							lag, dVector, variableIndex, IntegrationOrder.Level, diffOffset));
					}
				}
			}

			if (intercept)
			{
				// Added after every lag has been seen, so its lag equals the final MaxLag.
				localMetadata.Add(new VectorAutoregressionVariableMetadata(VariableType.Intercept,
					MaxLag, new Vector(rawRows - maxDiffOffset, 1.0), 0, IntegrationOrder.Level, 0));
			}

			if (trend)
			{
				// With lag 0, row r reads element r + MaxLag, whose value is r + MaxLag +
				// maxDiffOffset. With MaxLag 2 and maxDiffOffset 1, row 0 holds 3.
				localMetadata.Add(new VectorAutoregressionVariableMetadata(VariableType.LinearTrend,
					0, new Vector(rawRows - maxDiffOffset, i => i + maxDiffOffset), 0, IntegrationOrder.Level, 0));
			}

			ColumnData = localMetadata.ToArray();
			// For example, 100 observations, highest difference order 1 and MaxLag 4 leave 95
			// rows.
			RowCount = rawRows - maxDiffOffset - MaxLag;
		}

		/// <summary>
		/// Creates a laggedmatrix from a collection of external variable vectors
		/// and lag orders to be used in a lagged matrix configuration.
		/// </summary>
		/// <param name="vectors">A collection of external variable vectors.</param>
		/// <param name="lagsList">A collection of lag orders for each external variable vector.</param>
		/// <param name="includeIntercept">Whether to include an intercept term.</param>
		/// <exception cref="ArgumentException">The dimensions of the <paramref name="vectors"/>
		/// and <paramref name="lagsList"/> collections are different.</exception>
		/// <remarks><para>The underlying vectors are not copied, so using the vectors outside
		/// of the matrix may change the underlying data. The recommendation is therefore to treat
		/// the matrix and its supplied vectors as immutable structures once generated.</para>
		/// <para>The matrix generation algorithm assumes that the external variable vectors are
		/// correctly ordered, so that in case there is a negative lag,
		/// the oldest data will be last (position highest).</para></remarks>
		public LaggedMatrix(IList<Vector> vectors, IList<int[]> lagsList, bool includeIntercept)
		{
			if (vectors.Count != lagsList.Count)
			{
				throw new ArgumentException($"Vector count ({vectors.Count}) and lagslist count ({lagsList.Count}) must be equal");
			}

			// Check which variable has the fewest elements - thus defining
			// the meaningful observations for this matrix.

			var rawRows = vectors.Min(x => x.Count);
			var localMetadata = new List<VectorAutoregressionVariableMetadata>();

			var variableIndex = 0; // an index is needed to determine the "distinct" variability of the column
			int localMinLag = Int32.MaxValue;
			// variableIndex grows per lag, not per vector, so every column gets its own index.
			foreach (var pair in vectors.Zip(lagsList, Tuple.Create))
			{
				foreach (var lag in pair.Item2)
				{
					// MaxLag starts at its default 0 here, so negative lags never lower it.
					MaxLag = Math.Max(MaxLag, lag);
					localMetadata.Add(new VectorAutoregressionVariableMetadata(
						VariableType.Endogenous, lag, pair.Item1, variableIndex, IntegrationOrder.Level, 0));

					int tStatisticMaxObservations = pair.Item1.Count - lag;
					if (localMinLag > tStatisticMaxObservations)
					{
						localMinLag = tStatisticMaxObservations;
					}

					variableIndex++;
				}
			}

			if (includeIntercept)
			{
				var v = new Vector(vectors.First().Count, 1.0);
				// The constant goes into copies of the caller's lists at position 0 with lag 0, so
				// the caller's lists (arrays too) are left as they were.
				vectors = new List<Vector>(vectors);
				lagsList = new List<int[]>(lagsList);
				vectors.Insert(0, v);
				lagsList.Insert(0, new int[1] {0});
				// Inserted after the loop so its lag is the final MaxLag.
				localMetadata.Insert(0, new VectorAutoregressionVariableMetadata(
					VariableType.Intercept, MaxLag, v, 0, IntegrationOrder.Level, 0));
			}

			ColumnData = localMetadata.ToArray();
			// rawRows is the shortest vector. For example, lengths 50 and 48 with MaxLag 3 give 45
			// rows.
			RowCount = rawRows - MaxLag;
		}

		#region VECM Constructors

		/// <summary>
		/// Creates a LaggedMatrix from a collection of endogenous and exogenous variable vectors as well
		/// as their corresponding lag orders. The lagged matrix will be instantiated with configuration variables
		/// intended for use with Vector Error Correction Models, allowing for an optional maximum lag order to
		/// be set on the external variables.
		/// </summary>
		/// <param name="endogenousVectors">The endogenous variable vectors to be included in the matrix.</param>
		/// <param name="deterministicVectors">Deterministic variable vectors to be included in the matrix.</param>
		/// <param name="exogenousVectors">The exogenous variable vectors to be included in the matrix.</param>
		/// <param name="endogenousLagsList">Lag orders for each respective endogenous variable.</param>
		/// <param name="deterministicLagsList">Lag orders for each deterministic variable.</param>
		/// <param name="exogenousLagsList">Lag orders for each respective exogenous variable.</param>
		/// <param name="includeIntercept">Whether to include an intercept as a column in the matrix.</param>
		/// <param name="trendOffset">If null, no linear trend is included in the VECM matrix. Otherwise, the linear trend
		/// column will start from the value given.</param>
		/// <param name="maxLagsExternal">The absolute maximum lag order for external variables before the matrix is
		/// eventually constructed.</param>
		/// <param name="integrationOrders">The order of integration for the variables.</param>
		/// <remarks><para>The underlying vectors are not copied, so using the vectors outside
		/// of the matrix may change the underlying data. The recommendation is therefore to treat
		/// the matrix and its supplied vectors as immutable structures once generated.</para>
		/// <para>The matrix generation algorithm assumes that the external variable vectors are
		/// correctly ordered, so that in case there is a negative lag,
		/// the oldest data will be last (position highest).</para></remarks>
		/// <seealso href="https://en.wikipedia.org/wiki/Error_correction_model#Multivariate_cointegration">Vector error correction model with multivariate cointegration</seealso>
		public LaggedMatrix(IList<Vector> endogenousVectors, IList<Vector> deterministicVectors,
			IList<Vector> exogenousVectors, IList<int[]> endogenousLagsList,
			IList<int[]> deterministicLagsList, IList<int[]> exogenousLagsList,
			bool includeIntercept, int? trendOffset, int maxLagsExternal, IntegrationOrder integrationOrders)
		: this(endogenousVectors, deterministicVectors, exogenousVectors, endogenousLagsList, deterministicLagsList,
			exogenousLagsList, includeIntercept, trendOffset, maxLagsExternal,
			Enumerable.Repeat(integrationOrders, endogenousLagsList.Count).ToList(),
			Enumerable.Repeat(integrationOrders, exogenousLagsList?.Count ?? 0).ToList(),
			Enumerable.Repeat(integrationOrders, deterministicLagsList?.Count ?? 0).ToList(), integrationOrders,
			integrationOrders)
		{
		}
		
		/// <summary>
		/// Column order is endogenous, deterministic, intercept, trend, exogenous. Null lists are
		/// treated as empty.
		/// </summary>
		public LaggedMatrix(IList<Vector> endogenousVectors, IList<Vector> deterministicVectors,
			IList<Vector> exogenousVectors, IList<int[]> endogenousLagsList,
			IList<int[]> deterministicLagsList, IList<int[]> exogenousLagsList,
			bool includeIntercept, int? trendOffset, int maxLagsExternal, IList<IntegrationOrder> endogenousIntegrationOrders = null,
			IList<IntegrationOrder> exogenousIntegrationOrders = null, IList<IntegrationOrder> deterministicIntegrationOrders = null,
			IntegrationOrder interceptIntegrationOrder = IntegrationOrder.Level, IntegrationOrder trendIntegrationOrder = IntegrationOrder.Level)

		{
			if (endogenousIntegrationOrders == null)
			{
				endogenousIntegrationOrders = Enumerable.Repeat(IntegrationOrder.Level, endogenousVectors?.Count ?? 0).ToList();
			}

			if (deterministicIntegrationOrders == null)
			{
				deterministicIntegrationOrders = Enumerable.Repeat(IntegrationOrder.Level, deterministicVectors?.Count ?? 0).ToList();
			}

			if (exogenousIntegrationOrders == null)
			{
				exogenousIntegrationOrders = Enumerable.Repeat(IntegrationOrder.Level, exogenousVectors?.Count ?? 0).ToList();
			}
			
			// Starts at the minimum so the first lag always replaces it. If no list supplies a
			// lag, only maxLagsExternal raises it at the end.
			MaxLag = Int32.MinValue;
			// Min over an empty sequence throws InvalidOperationException, so at least one vector
			// must be given across the three lists. The shortest vector sets RowCount.
			var localRows = (endogenousVectors ?? new List<Vector>()).Concat(deterministicVectors ?? new List<Vector>())
				.Concat(exogenousVectors ?? new List<Vector>()).Min(x => x.Count);
			var localMetadata = new List<VectorAutoregressionVariableMetadata>();
			EndogenousVariables = new List<Vector>();
			EndogenousLagsList = new List<int[]>();
			
			// helper local method to assign variable vectors to the lag list and the variable matrix respectively
			// it also accounts for the missing vectors and lags.
			void Fill(IList<Vector> srcVars, IList<Vector> dstVars, IList<int[]> srcLags, IList<int[]> dstLags,
				IList<IntegrationOrder> integrationOrders, VariableType variableType,
				IList<VectorAutoregressionVariableMetadata> localMetadata, int variableIndex)
			{
				if (srcVars != null && srcVars.Any() && srcLags != null && srcLags.Any())
				{
					for (int i = 0; i < srcVars.Count; i++)
					{
						var ELHS = srcVars[i];
						var ELHSLags = srcLags[i];
						if (ELHSLags.Length == 0) continue;
						var order = integrationOrders[i];
						if (ELHS != null && ELHSLags != null && ELHSLags.Length > 0)
						{
							foreach (var lag in ELHSLags)
							{
								MaxLag = Math.Max(MaxLag, lag);
								localMetadata.Add(new VectorAutoregressionVariableMetadata(variableType, lag, ELHS,
									variableIndex, order));
							}

							dstVars.Add(ELHS);
							dstLags.Add(ELHSLags);
							variableIndex++;
						}
					}
				}
			}

			// Create the endogenous variables, matrix and metadata
			Fill(endogenousVectors, EndogenousVariables, endogenousLagsList, EndogenousLagsList,
				endogenousIntegrationOrders, VariableType.Endogenous, localMetadata, 0);

			DeterministicVariables = new List<Vector>();
			DeterministicLagsList = new List<int[]>();
			Fill(deterministicVectors, DeterministicVariables, deterministicLagsList, DeterministicLagsList,
				deterministicIntegrationOrders, VariableType.Deterministic, localMetadata, 0);
			
			// If intercept, place constant column immediately after the deterministic variable columns.
			if (includeIntercept)
			{
				var v = new Vector(localRows, 1.0);
				// The intercept takes the MaxLag reached so far, before exogenous lags and
				// maxLagsExternal are applied.
				localMetadata.Add(new VectorAutoregressionVariableMetadata(VariableType.Intercept, MaxLag, v,
					0, interceptIntegrationOrder));
				DeterministicVariables.Add(v);
				DeterministicLagsList.Add(new int[] { 0 });
			}

			// If trend offset has non-null value, create linear trend vector 
			if (trendOffset != null)
			{
				// Row r of the trend reads element r + (final MaxLag) - (MaxLag at this point).
				// With trendOffset 1 and no later increase, row 0 holds 1. If exogenous lags or
				// maxLagsExternal later raise MaxLag from 2 to 4, row 0 holds 3.
				var v = new Vector(localRows, i => trendOffset.Value + i);
				localMetadata.Add(new VectorAutoregressionVariableMetadata(VariableType.LinearTrend, MaxLag, v,
					0, trendIntegrationOrder));
				DeterministicVariables.Add(v);
				DeterministicLagsList.Add(new int[] { MaxLag });
			}

			ExogenousVariables = new List<Vector>();
			ExogenousLagsList = new List<int[]>();
			Fill(exogenousVectors, ExogenousVariables, exogenousLagsList, ExogenousLagsList,
				exogenousIntegrationOrders, VariableType.Exogenous, localMetadata, 0);
			
			ColumnData = localMetadata.ToArray();
			// maxLagsExternal can only raise MaxLag, which drops further leading observations from
			// every column.
			MaxLag = Math.Max(MaxLag, maxLagsExternal); // the VECM maximum lags is determined by external lags
			ColumnData = localMetadata.ToArray();

			// For example, 120 observations and MaxLag 4 give 116 rows.
			RowCount = localRows - MaxLag;
		}
		
		#endregion

		#region Q&D vectorized form
		/// <summary>
		/// Creates a LaggedMatrix from endogenous and deterministic variable vectors and their lag orders.
		/// </summary>
		/// <param name="endogenousVariables">The endogenous variable vectors.</param>
		/// <param name="deterministicVectors">The deterministic variable vectors.</param>
		/// <param name="endogenousLagsList">Lag orders for each respective endogenous variable.</param>
		/// <param name="deterministicLagsList">Lag orders for each respective deterministic variable.</param>
		/// <param name="includeIntercept">Whether to include an intercept as a column in the matrix.</param>
		/// <param name="maxLagsExternal">The absolute maximum lag order for external variables.</param>
		/// <param name="endogenousOrders">The order of integration for each endogenous variable.</param>
		public LaggedMatrix(IList<Vector> endogenousVariables,
			IList<Vector> deterministicVectors, IList<int[]> endogenousLagsList,
			IList<int[]> deterministicLagsList, bool includeIntercept, int maxLagsExternal,
			IList<IntegrationOrder> endogenousOrders = null)
		{
			if (endogenousLagsList == null)
			{
				throw new ArgumentException("Endogenous lags list must not be null");
			}

			var localMetadata = new List<VectorAutoregressionVariableMetadata>();
			int variableIndex = 0;
			// The first endogenous vector sets the row count; an empty list makes First throw
			// InvalidOperationException.
			var localRows = endogenousVariables.First().Count;

			if (endogenousOrders == null)
			{
				endogenousOrders = ArrayEx.Repeat(IntegrationOrder.Level, endogenousVariables.Count);
			}

			// helper to make sure the metadata does not contain empty variables (equating to a constant)
			var endogenousVariablesList = new List<Vector>(); 
			var endogenousLagsListList = new List<int[]>();
			
			// Zip stops at the shorter list, and pairs with a null vector or no lags are dropped.
			foreach (var triplet in endogenousVariables.Zip(endogenousLagsList, Tuple.Create)
				.Select((x, i) => Tuple.Create(x.Item1, x.Item2, i))
				.Where(x => x.Item1 != null && x.Item2 != null && x.Item2.Length > 0))
			{
				foreach (var lag in triplet.Item2)
				{
					MaxLag = Math.Max(MaxLag, lag);
					// endogenousOrders is indexed by source position, not kept position. With
					// vectors a, b and c, where b has no lags, c uses endogenousOrders[2].
					localMetadata.Add(new VectorAutoregressionVariableMetadata(VariableType.Endogenous, lag, triplet.Item1,
						variableIndex, endogenousOrders[triplet.Item3]));
				}

				variableIndex++;
				endogenousVariablesList.Add(triplet.Item1);
				endogenousLagsListList.Add(triplet.Item2);
			}
			
			EndogenousVariables = endogenousVariablesList;
			EndogenousLagsList = endogenousLagsListList;

			variableIndex = 0;
			if (deterministicLagsList != null && deterministicLagsList.Any())
			{
				var variablesList = new List<Vector>(); 
				var lagsListList = new List<int[]>();

				foreach (var tuple in deterministicVectors.Zip(deterministicLagsList, Tuple.Create)
					.Where(x => x.Item1 != null && x.Item2 != null && x.Item2.Length > 0))
				{
					foreach (var lag in tuple.Item2)
					{
						MaxLag = Math.Max(MaxLag, lag);
						localMetadata.Add(new VectorAutoregressionVariableMetadata(VariableType.Deterministic, lag, tuple.Item1,
							variableIndex, IntegrationOrder.Level));
					}

					variableIndex++;
					variablesList.Add(tuple.Item1);
					lagsListList.Add(tuple.Item2);
				}

				DeterministicVariables = variablesList;
				DeterministicLagsList = lagsListList;
			} else {
				DeterministicVariables = new List<Vector>();
				DeterministicLagsList = new List<int[]>();
			}

			// Finally, if intercept, place constant column first.
			if (includeIntercept)
			{
				// Inserted at position 0 after all other columns are built. Its variable index
				// int.MaxValue keeps it apart from the 0-based indexes of the other columns.
				localMetadata.Insert(0,new VectorAutoregressionVariableMetadata(VariableType.Intercept,
						0, new Vector(endogenousVariables.First().Count, 1.0), int.MaxValue,
						IntegrationOrder.Level));
			}
			
			ColumnData = localMetadata.ToArray();
			MaxLag = Math.Max(MaxLag, maxLagsExternal); // the VECM maximum lags is determined by external lags
			RowCount = localRows - MaxLag;
			// No observations?
			if (RowCount < 1)
			{
				throw new InvalidOperationException($"The matrix cannot be created at the given lag setting. {-RowCount} more observations (or fewer lags) are needed.");
			}
		}
		#endregion

		/// <summary>
		/// Creates a new matrix with order endogenous > all other variables[lag(endogenous) + lag(exogenous)]
		/// </summary>
		/// <param name="endogenousVariables">A collection of endogeneous variables.</param>
		/// <param name="exogenousVariables">A collection of exogenous variables</param>
		/// <param name="maximumLagEndogenous">The maximum lag of an endogenous variable.</param>
		/// <param name="maximumLagExogenous">The maximum lag of an exogenous variable or null if 
		/// the exogenous variable set should be empty.</param>
		/// <param name="includeIntercept">Whether to include an intercept in the matrix.</param>
		/// <returns>A LaggedMatrix instance.</returns>
		public static LaggedMatrix OrderedByLags(IReadOnlyList<Vector> endogenousVariables,
			IReadOnlyList<Vector> exogenousVariables, int maximumLagEndogenous, int? maximumLagExogenous,
			bool includeIntercept)
		{
			// Endogenous lags run from 1 and exogenous lags from 0. With 2 endogenous variables at
			// lag 3, 1 exogenous variable at maximum lag 2 and an intercept, totalSize is 6 + 3 +
			// 1 = 10.
			int totalEndogenous = endogenousVariables.Count * maximumLagEndogenous;
			int totalExogenous = exogenousVariables.Count;
			// Calculate total size
			var totalSize = totalEndogenous + totalExogenous * (maximumLagExogenous + 1 ?? 0) +
				(includeIntercept ? 1 : 0);

			int[] lags = new int[totalSize];
			VectorAutoregressionVariableMetadata[] metadata = new VectorAutoregressionVariableMetadata[totalSize];
			Vector[] vectors = new Vector[totalSize];
			

			int index = 0;
			int variableIndex = 0;

			// Fill the constant
			if (includeIntercept)
			{
				// Needs at least one endogenous vector to size the constant.
				var v = new Vector(endogenousVariables[0].Count, 1.0);
				lags[index] = 0;
				vectors[index] = v;
				metadata[index] = new VectorAutoregressionVariableMetadata(VariableType.Intercept, 0, v, int.MaxValue,
					IntegrationOrder.Level);

				index++;
			}

			// Fill the endogenous variables
			for (int lag = 1; lag <= maximumLagEndogenous; lag++)
			{
				// Lag-major layout: all endogenous variables at lag 1, then all at lag 2, and so
				// on. variableIndex counts columns, not variables.
				foreach (var vector in endogenousVariables)
				{
					lags[index] = lag;
					metadata[index] = new VectorAutoregressionVariableMetadata(VariableType.Endogenous, lag,vector,
						variableIndex, IntegrationOrder.Level);
					vectors[index] = vector;
					index++;
					variableIndex++;
				}
			}

			// Fill the exogenous variables, if any
			for (int lag = 0; lag <= maximumLagExogenous; lag++)
			{
				// A null maximumLagExogenous makes the lifted comparison false, so the loop never
				// runs and no exogenous columns appear.
				foreach (var vector in exogenousVariables)
				{
					lags[index] = lag;
					metadata[index] = new VectorAutoregressionVariableMetadata(VariableType.Exogenous, lag, vector, variableIndex,
						IntegrationOrder.Level);
					vectors[index] = vector;
					index++;
					variableIndex++;
				}
			}

			// MaxLag, MinLag and RowCount come from the metadata constructor.
			return new LaggedMatrix(metadata);
		}

		/// <summary>
		/// Performs a horizontal merge with another LaggedMatrix, 
		/// resulting in a new LaggedMatrix.
		/// </summary>
		/// <param name="rightSideMatrix">The lagged matrix to be concatenated to the right of 
		/// this matrix, thus the horizontal union between this matrix and the <paramref name="rightSideMatrix"/>
		/// becomes the new LaggedMatrix.</param>
		/// <returns>A new instance of a <see cref="LaggedMatrix"/>.</returns>
		/// <remarks>The underlying vectors are not copied, so using the vectors outside
		/// of the matrix may change the underlying vectors and the underlying data. The recommendation
		/// is therefore to treat the matrix and its supplied vectors as immutable structures once generated.</remarks>
		public LaggedMatrix Concat(LaggedMatrix rightSideMatrix)
		{
			// The new matrix holds the same metadata objects as both inputs, so the Set methods on
			// any of the three write into all of them. MaxLag and RowCount are recomputed over the
			// union, which can shift row alignment relative to either input.
			return new LaggedMatrix(this.ColumnData.Concat(rightSideMatrix.ColumnData));
		}

		public int MaxLag { get; internal set; }

		/// <summary>
		/// The elements are live objects. The Set methods write into them, and matrices built from
		/// this one may share them.
		/// </summary>
		public VectorAutoregressionVariableMetadata[] ColumnData { get; }

		/// <summary>
		/// Only the metadata-collection constructor and the copy constructor set MinLag; the others
		/// leave it 0.
		/// </summary>
		public int MinLag { get; }
		
		public double this[int row, int column] => GetAt(row, column);
		
		public IList<Vector> DeterministicVariables { get; }
		
		public bool HasConstant
		{
			get
			{
				foreach (var data in ColumnData)
				{
					if (data.VariableType == VariableType.Intercept) return true;
				}

				return false;
			}
		}

		public bool HasTrend
		{
			get
			{
				foreach (var data in ColumnData)
				{
					if (data.VariableType == VariableType.LinearTrend) return true;
				}

				return false;
			}
		}

		public int RowCount { get; }

		public int ColumnCount => ColumnData.Length;

		public IList<Vector> EndogenousVariables { get; }

		public IList<int[]> EndogenousLagsList { get; }

		public IList<int[]> DeterministicLagsList { get; }


		public IList<Vector> ExogenousVariables { get; }

		public IList<int[]> ExogenousLagsList { get; }

		/// <summary>
		/// Retrieves a specific element based on a row and column index.
		/// </summary>
		/// <param name="row">The row of the element</param>
		/// <param name="column">The column of the element</param>
		/// <returns>
		/// A specific <see cref="double">element</see>
		/// </returns>
		private double GetAt(int row, int column)
		{
			// Out-of-range indexes throw ArgumentException, not ArgumentOutOfRangeException.
			if (column < 0 || column >= ColumnCount)
			{
				throw new ArgumentException("column index out of bounds", nameof(column));
			}

			if (row < 0 || row >= RowCount)
			{
				throw new ArgumentException("row index out of bounds", nameof(row));
			}

			var metadata = ColumnData[column];
			// Row r of a column with lag L reads raw element r + MaxLag - L, so every column is
			// aligned on the same current observation r + MaxLag. With MaxLag 3, row 0 reads index
			// 3 for lag 0, index 2 for lag 1 and index 0 for lag 3.
			return metadata.Vector[row + MaxLag - metadata.Lag];
		}

		/// <summary>
		/// Creates a new <see cref="Matrix">dense matrix</see> with the same elements as the
		/// current instance. Useful if the use of a <see cref="LaggedMatrix">lagged matrix</see> has
		/// been completed but the results of a linear regression need to be evaluated.
		/// </summary>
		/// <returns>A dense <see cref="Matrix">matrix</see></returns>
		public Matrix ToDense()
		{
			Matrix retval = new Matrix(RowCount, ColumnCount);
			for (int row = 0; row < RowCount; row++)
			{
				for (int col = 0; col < ColumnCount; col++)
				{
					retval[row, col] = GetAt(row, col);
				}
			}

			return retval;
		}

		public Matrix Transpose()
		{
			// Works on a dense copy, so it allocates a full RowCount by ColumnCount matrix first.
			return this.ToDense().Transpose();
		}

		/// <summary>
		/// Performs a Kronecker product operation between a <see cref="LaggedMatrix"/> and an instance of
		/// <see cref="SymmetricMatrix"/>.
		/// </summary>
		/// <param name="right">The right hand side of the Kronecker product operation.</param>
		/// <returns>A new <see cref="Matrix"/></returns>
		public Matrix Kron(SymmetricMatrix right)
		{
			// Block (lr, lc) is right scaled by element (lr, lc). A 3x2 matrix with a 2x2 right
			// side gives 6x4, and element (1,1) fills rows 2–3 and columns 2–3.
			Matrix product = new Matrix(RowCount*right.RowCount, ColumnCount*right.ColumnCount);
			for (int lr = 0; lr < RowCount; lr++)
			{
				for (int lc = 0; lc < ColumnCount; lc++)
				{
					product.SetSubMatrix(lr*right.RowCount, lc*right.ColumnCount, right*this[lr, lc]);
				}
			}

			return product;
		}

		/// <summary>
		/// Retrieves a range of row vectors. Row vectors which are returned behave for all
		/// intents and purposes identically to normal <see cref="Vector">vectors</see>.
		/// </summary>
		/// <param name="start">The start row.</param>
		/// <param name="stop">The end row.</param>
		/// <returns>The row vectors from <paramref name="start"/> to <paramref name="stop"/>.</returns>
		public IEnumerable<Vector> GetRows(int start, int stop)
		{
			// Both start and stop are inclusive, so start == stop yields one row and stop must be
			// below RowCount. Because this is an iterator, these checks run on the first MoveNext,
			// not at the call.
			ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(start, stop);
			CheckRowRange(start);
			CheckRowRange(stop);
			for (int rowIndex = start; rowIndex <= stop; rowIndex++)
			{
				Vector result = new Vector(ColumnCount);
				for (int columnIndex = 0; columnIndex < ColumnCount; columnIndex++)
				{
					result[columnIndex] = this[rowIndex, columnIndex];
				}

				yield return result;
			}
		}

		/// <summary>
		/// Adds up two instances of <see cref="LaggedMatrix"/> to produce a new <see cref="Matrix">
		/// dense matrix</see> where all rows are contained (not just the indexable ones by the row
		/// access variable).
		/// </summary>
		/// <param name="left">The left side of the expression (conventionally laid out
		/// in equations as the left side of the <b>+</b> sign).</param>
		/// <param name="right">The right side of the expression (conventionally laid out
		/// in equations as the right side of the <b>+</b> sign).</param>
		/// <exception cref="ArgumentException">The dimensions between the two matrices are not identical</exception>
		public static Matrix Add(LaggedMatrix left, Matrix right)
		{
			if (left.RowCount != right.RowCount || left.ColumnCount != right.ColumnCount)
			{
				throw new ArgumentException("matrix dimensions must be identical");
			}

			Matrix result = new Matrix(left.RowCount, left.ColumnCount);
			for (int rowIndex = 0; rowIndex < left.RowCount; rowIndex++)
			for (int columnIndex = 0; columnIndex < left.ColumnCount; columnIndex++)
			{
				result[rowIndex, columnIndex] = left[rowIndex, columnIndex] + right[rowIndex, columnIndex];
			}

			return result;
		}

		/// <summary>
		/// Subtracts one instances of <see cref="LaggedMatrix"/> from another to produce a
		/// new <see cref="Matrix">dense matrix</see> where all rows are contained (not just the
		/// indexable ones by the row access variable).
		/// </summary>
		/// <param name="left">The left side of the expression (conventionally laid out
		/// in equations as the left side of the <b>-</b> sign).</param>
		/// <param name="right">The right side of the expression (conventionally laid out
		/// in equations as the right side of the <b>-</b> sign).</param>
		/// <exception cref="ArgumentException">The dimensions between the two matrices are not identical</exception>
		/// <seealso cref="Add"/>
		public static Matrix Subtract(LaggedMatrix left, Matrix right)
		{
			if (left.RowCount != right.RowCount || left.ColumnCount != right.ColumnCount)
			{
				throw new ArgumentException("matrix dimensions must be identical");
			}

			Matrix result = new Matrix(left.RowCount, left.ColumnCount);
			for (int rowIndex = 0; rowIndex < left.RowCount; rowIndex++)
			for (int columnIndex = 0; columnIndex < left.ColumnCount; columnIndex++)
			{
				result[rowIndex, columnIndex] = left[rowIndex, columnIndex] - right[rowIndex, columnIndex];
			}

			return result;
		}

		public static Matrix operator +(LaggedMatrix left, Matrix right) => Add(left, right);

		public static Matrix operator -(LaggedMatrix left, Matrix right) => Subtract(left, right);

		/// <summary>
		/// Multiplies a <see cref="DiagonalMatrix"/> instance with the corresponding positions in a <see cref="Matrix"/>.
		/// </summary>
		/// <param name="matrix">The diagonal matrix with 'diagonal' elements.
		/// The row count must be the same as the number of columns in the instance matrix.</param>
		/// <returns>A dense <see cref="Matrix">matrix</see> instance filled with the product.</returns>
		/// <remarks>The implementation is restrictive, in the sense that it does not accept
		/// other diagonal matrices or similar structures.</remarks>
		public IMatrix Multiply(DiagonalMatrix matrix)
		{
			if (ColumnCount != matrix.RowCount)
			{
				throw new ArgumentException("Matrix multiplication dimensions do not agree");
			}

			var resultMatrix = ToDense();
			for (int row = 0; row < RowCount; row++)
			{
				for (int column = 0; column < ColumnCount; column++)
				{
					// Scaling column j by Diagonal[j] equals multiplying by a diagonal matrix on
					// the right.
					resultMatrix[row, column] *= matrix.Diagonal[column];
				}
			}

			return resultMatrix;
		}

		/// <summary>
		/// Retrieves an individual row from the matrix.
		/// </summary>
		/// <param name="index">An index value between 0 and <see cref="RowCount">Row count</see></param>
		/// <returns>A <see cref="Vector">vector</see> containing the values at a certain row.</returns>
		public Vector GetRow(int index)
		{
			if (index < 0 || index >= RowCount)
			{
				throw new ArgumentOutOfRangeException(nameof(index));
			}

			Vector result = new Vector(ColumnCount);
			for (int column = 0; column < ColumnCount; column++)
			{
				result[column] = this.GetAt(index, column);
			}

			return result;
		}

		public Matrix Multiply(Matrix matrix)
		{
			if (this.ColumnCount != matrix.RowCount)
			{
				throw new ArgumentException("The column size must match the row count", nameof(matrix));
			}

			// Accumulates with += into a freshly created Matrix. Every term goes through the
			// bounds-checked indexer, RowCount × matrix.ColumnCount × ColumnCount calls in all.
			Matrix resultMatrix = new Matrix(this.RowCount, matrix.ColumnCount);
			for (int rowIndex = 0; rowIndex < RowCount; rowIndex++)
			{
				for (int columnIndex = 0; columnIndex < matrix.ColumnCount; columnIndex++)
				{
					for (int subIndex = 0; subIndex < ColumnCount; subIndex++)
					{
						resultMatrix[rowIndex, columnIndex] += this[rowIndex, subIndex] * matrix[subIndex, columnIndex];
					}
				}
			}

			return resultMatrix;
		}

		/// <summary>
		/// Multiplies an instance of a <see cref="LaggedMatrix"/> by a dense matrix instance.
		/// </summary>
		/// <param name="left">The lagged matrix on the left hand side.</param>
		/// <param name="right">A dense matrix instance of size m x n where m is equal to the column
		/// count of the left hand side matrix.</param>
		/// <returns>A dense matrix</returns>
		public static Matrix operator *(LaggedMatrix left, Matrix right) => left.Multiply(right);

		public static Matrix operator *(LaggedMatrix left, double right) => left.ToDense() * right;

		/// <summary>
		/// Right-multiplies an instance of <see cref="LaggedMatrix"/> by a <see cref="Vector">vector</see>.
		/// </summary>
		/// <param name="vector">A <see cref="Vector">vector</see> with a number of elements
		/// corresponding to the <see cref="ColumnCount">column count</see>.</param>
		/// <returns>A new instance of <see cref="Vector"/></returns>
		public Vector RightMultiply(Vector vector)
		{
			if (this.ColumnCount != vector.Count)
			{
				throw new ArgumentException($"The size of the vector ({ColumnCount}) must be the same as the column count ({vector.Count})", nameof(vector));
			}

			Vector result = new Vector(this.RowCount);
			for (int row = 0; row < RowCount; row++)
			{
				// Kahan summation keeps rounding error in each row sum from growing with the
				// column count.
				SumKahan sum = new SumKahan(0);
				for (int column = 0; column < ColumnCount; column++)
				{
					sum.Add(this[row, column]*vector[column]);
				}
				result[row] = sum.Sum;
			}

			return result;
		}

		/// <summary>
		/// Left-multiplies an instance of <see cref="LaggedMatrix"/> by a <see cref="Vector">vector</see>
		/// producing a new <see cref="Vector"/> instance that is the distance that each vector lies
		/// from the vector that is being projected.
		/// </summary>
		/// <param name="vector">A <see cref="Vector"/> instance with length equal to <see cref="RowCount"/>.</param>
		/// <returns>A new <see cref="Vector"/> instance.</returns>
		/// <exception cref="ArgumentException">The size requirements are not met for the operation.</exception>
		public Vector LeftMultiply(Vector vector)
		{
			if (RowCount != vector.Count)
			{
				throw new ArgumentException($"The size of the vector, {vector.Count}, must be the same as the matrix row count {RowCount}",
					nameof(vector));
			}

			// Computes the transpose product: element j is the sum over rows i of vector[i] times
			// element (i, j).
			var product = new Vector(ColumnCount);
			int index = 0;
			foreach (var metadatum in ColumnData)
			{
				double sum = 0;
				// Uses the same offset as GetAt but reads the raw vectors directly, without its
				// bounds checks. The sum here is a plain sum, not a Kahan sum.
				int offset = MaxLag - metadatum.Lag;
				for (int i = 0; i < vector.Count; i++)
				{
					sum += vector[i]*metadatum.Vector[offset + i];
				}

				product[index++] = sum;
			}

			return product;
		}

		///<summary>
		/// Produces the crossproduct of an instance of <see cref="LaggedMatrix"/> with itself.
		/// </summary>
		///<returns>A new <see cref="SymmetricMatrix"/> instance.</returns>
		public SymmetricMatrix Selfproject()
		{
			// Inexpensively compute crossproduct!
			double[] structured = new double[(ColumnCount + 1)*ColumnCount/2];
			// Packs the upper triangle row by row: (0,0), (0,1) … (0,C-1), (1,1), and so on. C = 3
			// needs 6 entries, matching the (C+1)·C/2 size above.
			int index = 0;
			for (int colIndex = 0; colIndex < ColumnCount; colIndex++)
			{
				VectorAutoregressionVariableMetadata mdLeft = ColumnData[colIndex];
				Vector vecLeft = mdLeft.Vector;
				var offsetLeft = MaxLag - mdLeft.Lag;
				for (int rchInd = colIndex; rchInd < ColumnCount; rchInd++)
				{
					VectorAutoregressionVariableMetadata mdRight = ColumnData[rchInd];
					Vector vecRight = mdRight.Vector;
					var offsetRight = MaxLag - mdRight.Lag;
					
					double sum = 0;
					// Only RowCount aligned pairs are summed, so raw elements outside the window
					// are ignored.
					for (int i = 0; i < RowCount; i++)
					{
						// The dot product logically indexes into both of the two vectors.
						sum += vecLeft[offsetLeft + i]*vecRight[offsetRight + i];
					}

					structured[index++] = sum;
				}
			}

			return new SymmetricMatrix(structured, ColumnCount);
		}

		/// <summary>
		/// Debug-only diagnostic hook for the matrix under review.
		/// </summary>
		/// <param name="message">A message to dispaly</param>
		[Conditional("DEBUG")]
		public void DebugPrint(string message)
		{
		}

		/// <summary>
		/// Retrieves all of the <see cref="Vector"/> columns within a <see cref="LaggedMatrix"/>
		/// object.
		/// </summary>
		/// <returns>An enumeration of all <see cref="Vector">column vectors</see> in a matrix.</returns>
		public IEnumerable<Vector> GetColumns()
		{
			for (int index = 0; index < ColumnCount; index++)
			{
				yield return GetColumn(index);
			}
		}

		/// <summary>
		/// Gets a column from the matrix based on its index.
		/// </summary>
		/// <param name="column">The column to retrieve</param>
		public Vector GetColumn(int column)
		{
			// GetAt checks the column again for every element.
			ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(column, ColumnCount);
			Vector result = new Vector(RowCount);
			for (int rowIndex = 0; rowIndex < RowCount; rowIndex++)
			{
				result[rowIndex] = GetAt(rowIndex, column);
			}

			return result;
		}

		public Matrix GetSubMatrix(int rowStart, int columnStart, int rowEnd, int columnEnd)
		{
			if (rowStart > rowEnd)
				throw new ArgumentOutOfRangeException(nameof(rowStart), "rowStart must be less than rowEnd");
			if (columnStart > columnEnd)
				throw new ArgumentOutOfRangeException(nameof(columnStart), "columnStart must be less than columnEnd");
			ArgumentOutOfRangeExceptionEx.ThrowIfNegative(rowStart, nameof(rowStart));
			ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(rowEnd, RowCount, nameof(rowEnd));
			ArgumentOutOfRangeExceptionEx.ThrowIfNegative(columnStart, nameof(columnStart));
			ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(columnStart, this.ColumnCount, nameof(columnStart));

			if (rowEnd == Int32.MaxValue) rowEnd = RowCount;
			if (columnEnd == Int32.MaxValue) columnEnd = ColumnCount;
			if (rowEnd < 0) rowEnd += RowCount;
			if (columnEnd < 0) columnEnd += ColumnCount;

			CheckSubMatrix(rowStart, columnStart, rowEnd, columnEnd);

			// End indexes are exclusive: rows 2 to 5 give 3 rows, and start == end gives an empty
			// dimension.
			var subMatrix = new Matrix(rowEnd - rowStart, columnEnd - columnStart);

			for (int iColumn = columnStart; iColumn < columnEnd; iColumn++)
				for (int iRow = rowStart; iRow < rowEnd; iRow++)
				{
					subMatrix[iRow - rowStart, iColumn - columnStart] = this[iRow, iColumn];
				}

			return subMatrix;
		}

		private void CheckSubMatrix(int rowStart, int columnStart, int rowEnd, int columnEnd)
		{
			if (rowStart > rowEnd)
				throw new ArgumentException("Start row index must be greater than end row index");
			if (columnStart > columnEnd)
				throw new ArgumentException("Start column index must be greater than end column index");
			if (rowStart > RowCount)
				throw new ArgumentException("Start row index must be smaller than row count",
					nameof(rowStart));
			if (rowEnd > RowCount)
				throw new ArgumentException("End row index must be smaller than row count",
					nameof(rowStart));
			if (columnStart > ColumnCount)
				throw new ArgumentException("Start column index must be smaller than row count",
					nameof(columnStart));
			if (columnEnd > ColumnCount)
				throw new ArgumentException("End column index must be smaller than row count",
					nameof(columnStart));
			if (rowStart < 0)
				throw new ArgumentException("Start row index must be greater than zero");
			if (columnStart < 0)
				throw new ArgumentException("Start column index must be greater than zero");
		}

		/// <summary>
		/// Sets the estimated coefficients on the matrix as metadata,
		/// for use in evaluating tstatistics, pvalues or F-tests.
		/// </summary>
		/// <param name="coefficients">The estimated coefficients, one per column.</param>
		public void SetCoefficients(Vector coefficients)
		{
			if (coefficients.Count != ColumnData.Length)
			{
				throw new ArgumentException("Vector count must be the same as the instance matrix column count",
					nameof(coefficients));
			}

			// Coefficient i goes to column i. Matrices made by Concat or by slicing may share
			// these metadata objects, and they see the values too.
			foreach (var x in coefficients.Zip(ColumnData, Tuple.Create))
			{
				x.Item2.Coefficient = x.Item1;
			}

		}

		/// <summary>
		/// Sets the estimated standard deviations on the matrix as metadata,
		/// for use in evaluating tstatistics, pvalues or F-tests.
		/// </summary>
		/// <param name="standardDeviations">The estimated standard deviations, one per column.</param>
		public void SetStandardDeviations(Vector standardDeviations)
		{
			if (standardDeviations.Count != ColumnData.Length)
			{
				throw new ArgumentException("Vector count must be the same as the instance matrix column count",
					nameof(standardDeviations));
			}

			foreach (var x in standardDeviations.Zip(ColumnData, Tuple.Create))
			{
				x.Item2.StandardDeviation = x.Item1;
			}
		}

		/// <summary>
		/// Sets the estimated t-values on the matrix as metadata,
		/// for use in evaluating pvalues or F-tests.
		/// </summary>
		/// <param name="tValues">The t-values, one per column.</param>
		public void SetTvalues(Vector tValues)
		{
			if (tValues.Count != ColumnData.Length)
			{
				throw new ArgumentException("Vector count must be the same as the instance matrix column count",
					nameof(tValues));
			}

			foreach (var x in tValues.Zip(ColumnData, Tuple.Create))
			{
				x.Item2.TValue = x.Item1;
			}

		}

		/// <summary>
		/// Saves the specified p-values vector to the metadata in the columns of the matrix.
		/// </summary>
		/// <param name="pvalues">The p-values vector.</param>
		public void SetPvalues(Vector pvalues)
		{
			if (pvalues.Count != ColumnData.Length)
			{
				throw new ArgumentException("Vector count must be the same as the instance matrix column count",
					nameof(pvalues));
			}

			foreach (var x in ColumnData.Zip(pvalues, Tuple.Create))
			{
				x.Item1.PValue = x.Item2;
			}
		}

		private void CheckRowRange(int row)
		{
			// Valid rows are 0 to RowCount - 1 inclusive.
			if (row < 0 || row >= RowCount)
			{
				throw new ArgumentException("The row must be between 0 and " + RowCount);
			}
		}

		public Vector GetSpecificElements(Vector values,
			Func<IEnumerable<VectorAutoregressionVariableMetadata>, IEnumerable<VectorAutoregressionVariableMetadata>> arranger)
		{
			// Overwrites the coefficient stored on every column; the values remain after the call.
			this.SetCoefficients(values);
			// The arranger picks and orders the columns; NaN stands in for any returned metadatum
			// whose coefficient is null.
			return new Vector(
				arranger(this.ColumnData).Select(x => x.Coefficient ?? Double.NaN));
		}

		/// <summary>
		/// Slices the matrix on Horizontal axis only, producing a submatrix which contains missing elements.
		/// </summary>
		/// <param name="selection">An integer array of indexes to select.</param>
		/// <returns>A <see cref="LaggedMatrix"/> matrix</returns>
		/// <see cref="ITallMatrix"/>
		/// <remarks>The parameter <paramref name="selection"/> is not the same conceptual singal as
		/// the one used within <see cref="GetVerticalSubMatrix"/>. This parameter is used to determine
		/// <b>selection</b> and not deselection of columns.</remarks>
		public ITallMatrix GetHorizontalSubMatrix(int[] selection)
		{
			// The selection indexes positions in each column's raw vector, not matrix rows; matrix
			// row r of a lag-L column sits at raw position r + MaxLag - L. The new matrix
			// recomputes MaxLag and RowCount from the changed vectors.
			return
				new LaggedMatrix(ColumnData.Select(metaData => metaData.ChangeVector(metaData.Vector.GetSelection(selection))));
		}

		/// <summary>
		/// Slices the matrix on Vertical axis only, deselecting columns from the matrix
		/// and producing a new matrix.
		/// </summary>
		/// <param name="deselected">The ascending indexes of the columns to leave out.</param>
		/// <returns>A new <see cref="LaggedMatrix"/> without the deselected columns.</returns>
		/// <remarks>The parameter <paramref name="deselected"/> is not the same conceptual singal as
		/// the one used within <see cref="GetHorizontalSubMatrix"/>. This parameter is used to determine
		/// deselection and not selection of columns.</remarks>
		public LaggedMatrix GetVerticalSubMatrix(int[] deselected)
		{
			int index1 = 0;
			int index2 = 0;
			int columnIndex = 0;
			// The deselected indexes must be ascending, distinct and below ColumnCount, because
			// the single pass below only matches the next expected index. With 5 columns and [1,
			// 3] the result keeps columns 0, 2 and 4. With [1, 1] the array has room for 3 columns
			// but 4 survive, and the copy throws IndexOutOfRangeException.
			var newColumnData = new VectorAutoregressionVariableMetadata[this.ColumnCount - deselected.Length];
			foreach (var ml in ColumnData)
			{
				if (index1 < deselected.Length && deselected[index1] == columnIndex)
				{
					index1++;
				}
				else
				{
					newColumnData[index2] = ml;
					index2++;
				}

				columnIndex++;
			}

			// The kept metadata objects are shared with this matrix. MaxLag and RowCount are
			// recomputed from the kept columns only, so dropping the highest-lag column can change
			// which raw elements each row reads.
			return new LaggedMatrix(newColumnData);
		}
	}
}
