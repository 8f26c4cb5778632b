/*
 * Gives the shared base class this tool's identity and turns off unpacking translations into the
 * meta-attribute collection.
 */
namespace ClearSettingsWizard
{
    using ZallaRen;

    internal class ApplicationInformation : ApplicationInformationBase
    {
        public ApplicationInformation() : base("ClearSettingsWizard", "clearwiz", string.Empty)
        {
        }

        public override bool UnpackTranslationsToMetaAttributeCollection => false;
    }
}
