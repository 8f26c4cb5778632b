/*
 * Holds the editable state of one macro: its source text plus metadata such as entry points,
 * group, region filter, comment, meta matcher, version range and entity availability. Each
 * metadata setter ignores an unchanged value and otherwise sets IsMacroDataDirty, whose setter
 * raises MacroDataChanged, so listeners hear of each real edit. LoadFromXml and SaveToXml carry
 * only the macro text, while InitializeMeta fills the metadata from stored file metadata.
 * GenerateSnapshot captures all values, including the dirty flag, into a private snapshot whose
 * WriteAutoSaveXml output LoadAutoSaveXml reads back.
 */
using ZallaRen.Communication;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.FileStorage;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Collections;
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Providers.Macro {
	public class MacroDataModel:IXmlLoadSave {
	#region Construction
		public MacroDataModel() {
			}
		/// <summary>
		/// Every element written by SaveToXml and the autosave snapshot uses this namespace, and
		/// LoadFromXml and LoadAutoSaveXml look it up under it, so changing it stops earlier saved
		/// XML from being found.
		/// </summary>
		public static XNamespace XmlNamespace { get; } = "http://schemas.garderen.eu/2018/macrodocument";

	#endregion
	#region Macro Container XML Constant
		public static int MacroVersion { get; } = 6;
		#endregion

	#region Fields
		private string m_macro;

		public event EventHandler<EventArgs> MacroDataChanged;

		private IReadOnlySet<string> m_entryPoints = new ReadOnlySet<string>(Array.Empty<string>());
		private string m_group;
		private string m_regionFilter;
		private string m_comment;
		private string m_metaMatcher;
		/// <summary>
		/// Defaults to a range from the current MacroVersion (6) up to int.MaxValue, so a new macro
		/// has no upper version bound.
		/// </summary>
		private (int Start, int End) m_version = (MacroVersion, int.MaxValue);
		private bool m_isMacroDataDirty;
		private bool m_isAvailableForEntities = false;
		#endregion
	#region Properties

		public string Macro {
			get => m_macro;
			set {
				if (m_macro == value)
					return;
				m_macro = value;
				IsMacroDataDirty = true;
			}
		}
		public IReadOnlySet<string> EntryPoints {
			get => m_entryPoints;
			set {
				ArgumentNullExceptionEx.ThrowIfNull(value, nameof(value));
				if (ReferenceEquals(m_entryPoints, value))
					return;
				// Compares contents, not references, so assigning a different set with the same
				// strings, e.g. {a, b} after {b, a}, does not mark the model dirty.
				if (m_entryPoints.SetEquals(value))
					return;
				m_entryPoints = value;
				IsMacroDataDirty = true;
			}
		}
		public string Group {
			get => m_group;
			set {
				if (m_group == value)
					return;
				m_group = value;
				IsMacroDataDirty = true;
			}
		}
		public string RegionFilter {
			get => m_regionFilter;
			set {
				if (m_regionFilter == value)
					return;
				m_regionFilter = value;
				IsMacroDataDirty = true;
			}
		}
		public string Comment {
			get => m_comment;
			set {
				if (m_comment == value)
					return;
				m_comment = value;
				IsMacroDataDirty = true;
			}
		}
		public string MetaMatcher {
			get => m_metaMatcher;
			set {
				if (m_metaMatcher == value)
					return;
				m_metaMatcher = value;
				IsMacroDataDirty = true;
			}
		}
		public (int Start, int End) Version {
			get => m_version;
			set {
				var old = m_version;
				// Either end changing alone counts as an edit, e.g. (6, MaxValue) to (6, 8).
				if (old.Start == value.Start && old.End == value.End)
					return;
				m_version = value;
				IsMacroDataDirty = true;
			}
		}
		public bool IsValid { get; set; }

		/// <summary>
		/// Indicated if the macro is available to be added to Entities.
		/// </summary>
		public bool IsAvailableForEntities {
			get => m_isAvailableForEntities;
			set {
				if (m_isAvailableForEntities == value)
					return;
				m_isAvailableForEntities = value;
				IsMacroDataDirty = true;
			}
		}

		public bool IsMacroDataDirty {
			get => m_isMacroDataDirty;
			// Unlike the other setters there is no equality check here, so assigning the same
			// value, such as false after a save, still raises MacroDataChanged every time.
			set {
				m_isMacroDataDirty = value;
				OnMacroDataChanged();
			}
		}

		public void InitializeMeta(FileMetadata meta) {
			Comment = meta.Comment;
			// Comment is copied even without macro-specific metadata; the remaining fields keep
			// their current values when MacroFileMeta is null.
			if (meta.MacroFileMeta != null) {
				EntryPoints = meta.MacroFileMeta.EntryPoints;
				Group = meta.MacroFileMeta.Group;
				RegionFilter = meta.MacroFileMeta.RegionFilter;
				MetaMatcher = meta.MacroFileMeta.MetaMatcher;
				Version = meta.MacroFileMeta.Version;
				IsAvailableForEntities = meta.MacroFileMeta.IsAvailableForEntities;
			}
		}
	#endregion
	
	#region Functions
		public void LoadFromXml(XElement document) {
			// An absent Macro element casts to null rather than throwing.
			Macro = (string)document.Element(XmlNamespace + "Macro");
			}
		public void SaveToXml(XElement document) {
			// Only the macro text is written into the document; the other metadata is saved with
			// the file's FileMetadata by the repository.
			document.Add(new XElement(XmlNamespace + "Macro", Macro));
			}
	#endregion
	
		private void OnMacroDataChanged() {
			MacroDataChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Copies the current values into a new snapshot, so later assignments to this model
		/// replace its own fields and leave the snapshot as captured; the EntryPoints set is passed
		/// by reference.
		/// </summary>
		public IAutoSaveSnapshot GenerateSnapshot() {
			var snapshot = new AutoSaveSnapshot() {
				Macro = Macro,
				EntryPoints = EntryPoints,
				Group = Group,
				RegionFilter = RegionFilter,
				Comment = Comment,
				MetaMatcher = MetaMatcher,
				IsAvailableForEntities = IsAvailableForEntities,
				Version = Version,
				IsDirty = IsMacroDataDirty,
			};
			return snapshot;
		}

		#region Save
		/// <summary>
		/// The private getters mean only WriteAutoSaveXml reads the captured values; outside code
		/// can only set them.
		/// </summary>
		private sealed class AutoSaveSnapshot: IAutoSaveSnapshot {
			public string Macro { private get; set; }
			public IReadOnlySet<string> EntryPoints { private get; set; }
			public string Group { private get; set; }
			public string RegionFilter { private get; set; }
			public string Comment { private get; set; }
			public string MetaMatcher { private get; set; }
			public bool IsAvailableForEntities { private get; set; }
			public (int Start, int End) Version { private get; set; }
			public bool IsDirty { private get; set; }

			public void WriteAutoSaveXml(XElement element) {
				var model = new XElement(XmlNamespace + nameof(MacroDataModel));
				model.Add(new XElement(XmlNamespace + nameof(Macro), Macro));
				// A null EntryPoints omits the element entirely, while an empty set writes an
				// empty EntryPoints element.
				if (EntryPoints != null) {
					model.Add(new XElement(XmlNamespace + nameof(EntryPoints), EntryPoints.Select(e => new XElement(XmlNamespace + "EntryPoint", e))));
				}
				model.Add(new XElement(XmlNamespace + nameof(Group), Group));
				model.Add(new XElement(XmlNamespace + nameof(RegionFilter), RegionFilter));
				model.Add(new XElement(XmlNamespace + nameof(Comment), Comment));
				model.Add(new XElement(XmlNamespace + nameof(MetaMatcher), MetaMatcher));
				model.Add(new XElement(XmlNamespace + nameof(IsAvailableForEntities), IsAvailableForEntities));
				// The range is stored as two integer elements so LoadAutoSaveXml can cast each
				// back with (int).
				model.Add(new XElement(XmlNamespace + "VersionStart", Version.Start));
				model.Add(new XElement(XmlNamespace + "VersionEnd", Version.End));
				model.Add(new XElement(XmlNamespace + nameof(IsDirty), IsDirty));
				element.Add(model);
			}
		}

		public void LoadAutoSaveXml(XContainer document) {
			var element = document.ElementOrThrow(XmlNamespace + nameof(MacroDataModel));
			Macro = (string)element.ElementOrThrow(XmlNamespace + nameof(Macro));
			EntryPoints = element.Element(XmlNamespace + nameof(EntryPoints))?.Elements(XmlNamespace + "EntryPoint").Select(e => (string)e).ToReadOnlySet();
			Group = (string)element.ElementOrThrow(XmlNamespace + nameof(Group));
			// Unlike Group, Comment and MetaMatcher, RegionFilter is read with Element, so a
			// snapshot lacking it loads with a null filter instead of failing.
			RegionFilter = (string)element.Element(XmlNamespace + nameof(RegionFilter));
			Comment = (string)element.ElementOrThrow(XmlNamespace + nameof(Comment));
			MetaMatcher = (string)element.ElementOrThrow(XmlNamespace + nameof(MetaMatcher));
			IsAvailableForEntities = (bool)element.ElementOrThrow(XmlNamespace + nameof(IsAvailableForEntities));
			Version = ((int)element.ElementOrThrow(XmlNamespace + "VersionStart"), (int)element.ElementOrThrow(XmlNamespace + "VersionEnd"));
			// Must stay last: every setter above sets the dirty flag on a change, and this line
			// restores the saved flag, e.g. a snapshot saved clean loads as not dirty; each
			// assignment also raises MacroDataChanged.
			IsMacroDataDirty = (bool)element.ElementOrThrow(XmlNamespace + "IsDirty");
		}
		#endregion
	}
}
