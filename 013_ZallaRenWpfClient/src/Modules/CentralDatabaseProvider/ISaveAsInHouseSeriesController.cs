/*
 * Saves a series template either directly or as a calculation tied to an analysis channel and id;
 * the calculation save returns a string.
 */
using ZallaRen.Common.Entities;
using System;

namespace ZallaRen.WpfClient.Modules.CentralDatabaseProvider {
	public interface ISaveAsInHouseSeriesController {
		void Save(Series seriesTemplate);

		string SaveCalculation(string analysisChannelId, Guid analysisId, string description, Series seriesTemplate);
	}
}
