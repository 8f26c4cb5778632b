/*
 * Holds one editable profile for a settings view, raising change notifications through properties
 * the MVVM toolkit generates from the m_ fields, and reports validation errors through
 * IDataErrorInfo. In the constructor Id and Description are set through those generated
 * properties, while user name, password and server are written directly to their fields.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace ZallaRen
{
        namespace WindowsClient
        {
            namespace Profile
            {

                public sealed partial class ProfileSettingsItem : ObservableObject, System.ComponentModel.IDataErrorInfo
                {
                    [ObservableProperty]
                    private Guid m_id;

                    [ObservableProperty]
                    private string m_description;

                    [ObservableProperty]
                    private string m_userName;

                    [ObservableProperty]
                    private string m_password;

                    [ObservableProperty]
                    private ServerSelection m_serverSelection;

                    public const int MaxDescriptionLength = 50;

                    public ProfileSettingsItem(Guid id, string description = "", string username = "", string password = "", ServerSelection server = ServerSelection.Prod)
                    {
                        Id = id;
                        Description = description;
                        m_userName = username;
                        m_password = password;
                        m_serverSelection = server;
                    }

                    /// <summary>
                    /// Creates an item with a new random id; all text defaults to empty and the
                    /// server to Prod.
                    /// </summary>
                    public ProfileSettingsItem(string description = "", string username = "", string password = "", ServerSelection server = ServerSelection.Prod)
                        : this(Guid.NewGuid(), description, username, password, server)
                    {
                    }

                    /// <summary>
                    /// No object-level error is ever reported; only the indexer yields messages.
                    /// </summary>
                    public string Error => string.Empty;

                    /// <summary>
                    /// Returns a message for a failing property and an empty string for a valid
                    /// one. Only Description and UserName are checked, both failing on null, empty
                    /// or whitespace-only text; Password, ServerSelection and any other name always
                    /// pass.
                    /// </summary>
                    public string this[string columnName]
                    {
                        get
                        {
                            switch (columnName)
                            {
                                case nameof(Description):
                                    if (string.IsNullOrWhiteSpace(Description))
                                    {
                                        return "Description is required.";
                                    }
                                    break;

                                case nameof(UserName):
                                    if (string.IsNullOrWhiteSpace(UserName))
                                    {
                                        return "User name is required.";
                                    }
                                    break;
                            }
                            return string.Empty;
                        }
                    }
                }

            } // Profile
        } // WindowsClient
} // ZallaRen
