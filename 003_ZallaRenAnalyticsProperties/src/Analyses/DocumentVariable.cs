/*
 * Base for document variables. Subclasses supply the type name, value access and update hooks,
 * while this class keeps a trimmed name, a description and an optional nested restriction, and
 * answers IDataErrorInfo checks one property at a time. Name errors come from the shared name
 * validator first, then from any error pushed in through RefreshError. Other properties use the
 * subclass Validate hook, and after that the restriction's own check when the restriction is
 * enabled. Update copies another variable's manuscript properties into this one with no filter.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses;

/// <remarks>Must be an abstract class.</remarks>
public abstract partial class DocumentVariable : ChannelIdPropertiesBase, IDataErrorInfo
{
    public const string VariablePrefix = "Variable\\";

    public abstract object ValueFromField(Type type, string field = null);
    public abstract void UpdateValue(DocumentVariable variable);
    public abstract void AddUpdateCallback(Action action);
    public abstract string TypeName { get; }

    [ManuscriptProperty("Type")]
    public abstract VariableType InstanceType { get; }

    [ManuscriptProperty("Name")]
    public string Name
    {
        get => m_name;
        set
        {
            // The name is trimmed and null becomes empty, so " Rate " is stored as "Rate".
            // DescriptionOrName is only notified when the stored value really changes, because
            // SetProperty returns false for an equal value.
            if (SetProperty(ref m_name, value?.Trim() ?? string.Empty, nameof(Name)))
            {
                OnPropertyChanged(nameof(DescriptionOrName));
            }
        }
    }

    [ManuscriptProperty("Description")]
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DescriptionOrName))]
    public partial string? Description { get; set; }

    /// <summary>
    /// Helper that simplifies display of a variable
    /// </summary>
    public string? DescriptionOrName =>
        !string.IsNullOrEmpty(Description) ? Description : Name;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SupportsRestrictions))]
    [ManuscriptNestedProperty]
    public partial VariableRestriction? Restriction { get; set; }

    /// <summary>
    /// Indicates whether the variable supports restrictions, meaning that it isn't set to the
    /// special "no-restrictions" restriction.
    /// </summary>
    public bool SupportsRestrictions => Restriction is not NullRestriction;

    public string Error => string.Empty;

    /// <summary>
    /// The indexer always returns a string, and empty means no error. "Name" goes to the name
    /// check, and every other property name goes to the general check.
    /// </summary>
    public string this[string propertyName] =>
        propertyName switch
        {
            nameof(Name) => ValidateNameProperty(),
            _ => ValidateNonNameProperty(propertyName)
        };

    private string ValidateNameProperty()
    {
        var validationError = VariableNameValidator.ValidateName(Name);
        if (validationError != null)
        {
            return validationError;
        }

        return m_nameError;
    }

    private string ValidateNonNameProperty(string propertyName)
    {
        // Validate specific property
        var result = Validate(propertyName);

        if (!string.IsNullOrEmpty(result))
        {
            return result;
        }

        // The restriction is checked only when the subclass hook found nothing and a restriction
        // exists and is enabled. Base identity properties skip this check.
        if ((Restriction?.Enabled ?? false)
            && propertyName != nameof(ChannelId)
            && propertyName != nameof(Name)
            && propertyName != nameof(Description)
            && propertyName != nameof(InstanceType)
            && propertyName != nameof(TypeName))
        {
            // Validate child restriction, but skip the few properties that are known
            // to be included in the restriction and get their own special handling
            result = Restriction.Validate(this);
        }

        return result ?? string.Empty;
    }

    protected virtual string? Validate(string propertyName)
    {
        return null;
    }

    /// <summary>
    /// RefreshError stores an error for the name that comes from outside, such as a clash with
    /// another variable. It raises a change for Name so bound views ask the indexer again. An equal
    /// error returns early and raises nothing.
    /// </summary>
    public void RefreshError(string nameError)
    {
        if (m_nameError == nameError)
        {
            // No change, exit
            return;
        }

        m_nameError = nameError;
        
        OnPropertyChanged(nameof(Name));
    }

    private string m_name = string.Empty;
    private string m_nameError = string.Empty;

    /// <summary>
    /// With a null filter every manuscript property of the source is copied into this instance, and
    /// nested ones are included.
    /// </summary>
    public void Update(DocumentVariable variable, IRecordFactory recordFactory)
    {
        ManuscriptUtilities.ApplyProperties2<DocumentVariable>(variable, this, recordFactory, null);
    }

    public virtual string BaseName => TypeName;
}
