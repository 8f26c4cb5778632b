/*
 * Holds a file's searchable text lists and round-trips them through XML; the element constructor
 * and ToXml share four child names, so both must change together.
 */
using System;
using System.Xml.Linq;



// ReSharper disable once CheckNamespace

namespace ZallaRen.FileStorage;

	
public record SearchableFileMeta(string[] SlideTitles, string[] ChartTitles, string[] SlideDescriptions, string[] ChartDescriptions)
{
    /// <summary>
    /// Reads each list from the child element of the matching name via ToStringList.
    /// </summary>
    public SearchableFileMeta(System.Xml.Linq.XElement element) :
        this(
            element.Element("SlideTitles").ToStringList(),
            element.Element("ChartTitles").ToStringList(),
            element.Element("SlideDescriptions").ToStringList(),
            element.Element("ChartDescriptions").ToStringList())
    { }


    /// <summary>
    /// Appends the four children to the given element and returns that same element.
    /// </summary>
    public System.Xml.Linq.XElement ToXml(System.Xml.Linq.XElement element)
    {
        element.Add(new XElement("SlideTitles", SlideTitles.ToXmlString()));
        element.Add(new XElement("ChartTitles", ChartTitles.ToXmlString()));
        element.Add(new XElement("SlideDescriptions", SlideDescriptions.ToXmlString()));
        element.Add(new XElement("ChartDescriptions", ChartDescriptions.ToXmlString()));

        return element;
    }
}

/// <summary>
/// Positional record; equality compares its three values.
/// </summary>
public record UpdateFileMeta(DateTime CreateAd, DateTime ModifiedAt, string CreatedBy);
