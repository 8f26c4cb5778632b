/*
 * Cloneable, versioned favorite settings: favorites kept in a two-level map keyed by strings that
 * is replaced through its setter, plus a folder dictionary that is changed in place.
 */
using ZallaRen.Collections;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using System;
using System.Collections.Generic;
using System.Collections;

namespace ZallaRen.WpfClient.Modules.EntityFavorites {
	public interface IFavoriteSettings : ICloneable {
		Int32 Version { get; set; }

		IImmutableMap<String, IImmutableMap<String, EntityFavorite>> Favorites { get; set; }

		IDictionary<String, EntityFavoriteFolder> Folders{ get; }

	}
}
