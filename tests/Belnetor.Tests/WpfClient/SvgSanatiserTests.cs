/*
 * Tests the SVG href and image filters and the check that recognises a file as SVG. The shared Svg
 * string holds one case for each filtering rule: an external link, a fragment reference, a data
 * URI image, a fragment-only image and a file URI.
 */
using System.Text;
using ZallaRen.Common;
using ZallaRen.WpfClient.SVG;
using Xunit;

namespace Belnetor.Tests.WpfClient;

public class SvgSanatiserTests
{
    private const string Svg =
        "<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\">" +
        "<a href=\"https://example.invalid/x\"/>" +
        "<use xlink:href=\"#shape\"/>" +
        "<image xlink:href=\"data:image/png;base64,AA==\"/>" +
        "<image href=\"#local\"/>" +
        "<feImage xlink:href=\"file:///etc/passwd\"/>" +
        "</svg>";

    [Fact]
    public void HrefsKeepOnlyFragmentsAndDataUrisAndImagesDropFragmentReferences()
    {
        // The href filter strips the external and file links but keeps the fragment reference and
        // the data URI.
        var hrefs = SvgSanatiser.SanitizHrefe(Svg);

        Assert.DoesNotContain("example.invalid", hrefs);
        Assert.DoesNotContain("file:///", hrefs);
        Assert.Contains("xlink:href=\"#shape\"", hrefs);
        Assert.Contains("data:image/png", hrefs);

        // The image filter drops a fragment reference only on an image, leaving the use element's
        // "#shape" and the data URI image.
        var images = SvgSanatiser.SanitizImage(Svg);

        Assert.DoesNotContain("#local", images);
        Assert.Contains("#shape", images);
        Assert.Contains("data:image/png", images);
    }

    [Fact]
    public void AnSvgFileWithACommentAndDoctypeBeforeItsSvgElementIsSvg()
    {
        // An XML declaration, a comment and a DOCTYPE with an internal entity subset come before
        // the svg element, so IsSVG has to read past all of them.
        var file = "<?xml version=\"1.0\"?>\n<!-- Generator: a drawing tool -->\n" +
            "<!DOCTYPE svg PUBLIC \"-//W3C//DTD SVG 1.1//EN\" \"http://www.w3.org/Graphics/SVG/1.1/DTD/svg11.dtd\" [\n<!ENTITY ns \"http://ns.example/\">\n]>\n" +
            "<svg xmlns=\"http://www.w3.org/2000/svg\"/>";

        Assert.True(SvgSanitizer.IsSVG(Encoding.UTF8.GetBytes(file)));
    }
}
