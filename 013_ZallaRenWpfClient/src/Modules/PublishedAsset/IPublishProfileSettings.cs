/*
 * Exposes publish profile entries as a list marked with the Setting attribute.
 */
namespace ZallaRen.WpfClient.Modules.PublishedAsset {
    using System.Collections.Generic;

    using ZallaRen.Settings2;

    public interface IPublishProfileSettings {
        [Setting]
        IList<PublishProfileSetting> Items { get; }
    }
}
