/*
 * Holds one location's favourites, a two-level map from outer key to entity name to favourite,
 * with a dictionary of folders by id, and converts both to and from one XML document. ToXml writes
 * a "favorites" root with a version attribute, a "map" element per outer key holding "ef"
 * elements, then the "eff" folder elements; FromXml reads that same shape back. CopyOf gives a
 * copy with its own folder dictionary that shares the favourite maps with the original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Collections;

namespace ZallaRen.WpfClient.Modules.EntityFavorites
{
    /// <summary>
    /// The favourites and favourite folders of one settings location, stored as one XML document:
    /// a "map" element per outer key holding its favourites, then the folders.
    /// </summary>
    public sealed class FavoriteSettings : IFavoriteSettings
    {
        /// <summary>
        /// The converters are static and reused for every favourite and folder; each converts
        /// through an XML string.
        /// </summary>
        private static readonly EntityFavoriteTypeConverter FavoriteConverter = new();
        private static readonly EntityFavoriteFolderTypeConverter FolderConverter = new();

        public int Version { get; set; }

        public IImmutableMap<string, IImmutableMap<string, EntityFavorite>> Favorites { get; set; } = ImmutableMap<string, IImmutableMap<string, EntityFavorite>>.Empty;

        public IDictionary<string, EntityFavoriteFolder> Folders { get; } = new Dictionary<string, EntityFavoriteFolder>();

        /// <summary>
        /// The favourite maps are immutable and shared; the folder dictionary is copied.
        /// </summary>
        public object Clone() => CopyOf(this);

        public static FavoriteSettings CopyOf(IFavoriteSettings settings)
        {
            // Favorites is shared by reference; assigning a new map to the copy later leaves the
            // original's property as it was.
            var copy = new FavoriteSettings { Version = settings.Version, Favorites = settings.Favorites };
            foreach (var folder in settings.Folders)
            {
                copy.Folders.Add(folder.Key, folder.Value);
            }
            return copy;
        }

        public XDocument ToXml()
        {
            // Each favourite and folder is turned into a string by its converter and parsed back
            // into an element so it can nest in the document; a null FolderId or ParentId leaves
            // its child element out.
            return new XDocument(new XElement("favorites",
                new XAttribute("version", Version),
                Favorites.Pairs.Select(map => new XElement("map", new XAttribute("key", map.Key),
                    map.Value.Values.Select(favorite => XElement.Parse((string)FavoriteConverter.ConvertTo(favorite, typeof(string)))))),
                Folders.Values.Select(folder => XElement.Parse((string)FolderConverter.ConvertTo(folder, typeof(string))))));
        }

        public static FavoriteSettings FromXml(XDocument document)
        {
            var root = document.Root!;
            // A document without a version attribute reads as version 0.
            var settings = new FavoriteSettings { Version = (int?)root.Attribute("version") ?? 0 };
            foreach (var map in root.Elements("map"))
            {
                IImmutableMap<string, EntityFavorite> favorites = ImmutableMap<string, EntityFavorite>.Empty;
                foreach (var element in map.Elements("ef"))
                {
                    var favorite = (EntityFavorite)FavoriteConverter.ConvertFrom(element.ToString());
                    // Favourites are keyed by their Name, and a later "ef" with the same name
                    // replaces an earlier one in that map.
                    favorites = favorites.AddOrReplace(favorite.Name, favorite);
                }
                // A repeated map key replaces the earlier map as a whole instead of merging the
                // two.
                settings.Favorites = settings.Favorites.AddOrReplace((string)map.Attribute("key"), favorites);
            }
            foreach (var element in root.Elements("eff"))
            {
                var folder = (EntityFavoriteFolder)FolderConverter.ConvertFrom(element.ToString());
                // The indexer, not Add, so a repeated folder id keeps the last folder instead of
                // throwing.
                settings.Folders[folder.Id] = folder;
            }
            return settings;
        }
    }
}
