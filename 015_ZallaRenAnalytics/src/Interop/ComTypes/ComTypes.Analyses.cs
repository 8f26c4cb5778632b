using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ZallaRen.Analytics.Interop.ComTypes
{
    #region Enum: CORRECTIVE_ACTION

    /// <summary>
    /// Identifies the action to take to correct a spelling error.
    /// </summary>
    public enum CORRECTIVE_ACTION
    {
        /// <summary>
        /// These values must match the native spell checker constants, because they are returned
        /// as-is across COM.
        /// </summary>
        NONE = 0,
        /// <summary>
        /// The spell checker has no single fix for this word; ask Suggest for candidates.
        /// </summary>
        GET_SUGGESTIONS = 1,
        /// <summary>
        /// Replace the word with the text in ISpellingError.Replacement.
        /// </summary>
        REPLACE = 2,
        /// <summary>
        /// Remove the flagged text, for example a repeated word.
        /// </summary>
        DELETE = 3,
    }
    #endregion

    #region Interface: IEnumSpellingError

    /// <summary>
    /// Provides a method to iterate over a list of spelling errors.
    /// <para>Minimum supported client: Windows 8  </para>
    /// <para>Minimum supported server: Windows Server 2012  </para>
    /// <para>Header: spellcheck.h  </para> 
    /// <para>IID: IID_IEnumSpellingError  </para>
    /// </summary>
    /// <remarks>
    /// To retrieve the object that implements this interface, call the ISpellChecker::Check method, or the ISpellChecker::ComprehensiveCheck method to perform a comprehensive check. 
    ///  
    /// </remarks>
    [ComImport, Guid("803E3BD4-2828-4410-8290-418D1D73C762"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumSpellingError
    {

        /// <summary>
        /// <para>Gets the next available spelling error. The spelling error is represented by an ISpellingError object. </para>
        /// </summary>
        /// <returns>
        /// <para>Returns the next available ISpellingError object, or <c>NULL</c> on the last error. </para>
        /// </returns>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISpellingError Next();
    }
    #endregion

    #region Interface: IOptionDescription

    /// <summary>
    /// Provides information that describes a speller option.
    /// <para>Minimum supported client: Windows 8  </para>
    /// <para>Minimum supported server: Windows Server 2012  </para>
    /// <para>Header: spellcheck.h  </para> 
    /// <para>IID: IID_IOptionDescription  </para>
    /// </summary>
    /// <remarks>
    /// To retrieve the object that implements this method, call ISpellChecker::GetOptionDescription. 
    ///  
    /// </remarks>
    [ComImport, Guid("432E5F85-35CF-4606-A801-6F70277E1D7A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOptionDescription
    {

        /// <summary>
        /// <para>Gets the ID of the speller option.</para>
        /// </summary>
        [DispId(0x60010000)]
        string Id { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.LPWStr)]  get; }

        /// <summary>
        /// <para>Gets a string that represents the heading, or title, of the speller option.</para>
        /// </summary>
        [DispId(0x60010001)]
        string Heading { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.LPWStr)]  get; }

        /// <summary>
        /// <para>Gets a string that describes the speller option in detail.</para>
        /// </summary>
        [DispId(0x60010002)]
        string Description { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.LPWStr)]  get; }

        /// <summary>
        /// <para>Gets an enumerator that provides a list of labels that describe the different states of the speller option.</para>
        /// </summary>
        /// <returns>
        /// <para>Returns an IEnumString enumerator. </para>
        /// </returns>
        [DispId(0x60010003)]
        System.Runtime.InteropServices.ComTypes.IEnumString Labels { [MethodImpl(MethodImplOptions.InternalCall)]  get; }
    }
    #endregion

    #region Interface: ISpellChecker

    /// <summary>
    /// Provides methods that perform spell checking and related operations.
    /// <para>Minimum supported client: Windows 8  </para>
    /// <para>Minimum supported server: Windows Server 2012  </para>
    /// <para>Header: spellcheck.h  </para> 
    /// <para>IID: IID_ISpellChecker  </para>
    /// </summary>
    /// <remarks>
    /// <para>To retrieve the object that implements this interface, use the ISpellCheckerFactory::CreateSpellChecker method. </para>
    /// 
    /// </remarks>
    [ComImport, Guid("B6FD0B71-E2BC-4653-8D05-F197E412770B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISpellChecker
    {

        /// <summary>
        /// <para>Gets the language tag (BCP47 tag) of the language that this ISpellChecker instance is checking for.</para>
        /// </summary>
        string LanguageTag { [return: MarshalAs(UnmanagedType.LPWStr)] get; }

        /// <summary>
        /// <para>Checks the spelling of the supplied text.</para>
        /// </summary>
        /// <param name="text"><para>The text to check. </para></param>
        /// <returns>
        /// <para>An enumerator over the spelling errors found in the text. </para>
        /// </returns>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumSpellingError Check([In, MarshalAs(UnmanagedType.LPWStr)] string text);

        /// <summary>
        /// <para>Gets the possible replacements for a word.</para>
        /// </summary>
        /// <param name="word"><para>The word for which to suggest replacements. </para></param>
        /// <returns>
        /// <para>Receives an IEnumString interface that contains the suggestions. </para>
        /// </returns>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        System.Runtime.InteropServices.ComTypes.IEnumString Suggest([In, MarshalAs(UnmanagedType.LPWStr)] string word);

        /// <summary>
        /// <para>Adds a word to the custom dictionary.</para>
        /// </summary>
        /// <param name="word"><para>The word to add to the custom dictionary. </para></param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Add([In, MarshalAs(UnmanagedType.LPWStr)] string word);

        /// <summary>
        /// <para>Ignores the given word for the rest of this session.</para>
        /// </summary>
        /// <param name="word"><para>The word to ignore. </para></param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Ignore([In, MarshalAs(UnmanagedType.LPWStr)] string word);

        /// <summary>
        /// <para>Adds an autocorrection entry for the custom dictionary.</para>
        /// </summary>
        /// <param name="from"><para>The misspelled word. </para></param>
        /// <param name="to"><para>The word that replaces it. </para></param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AutoCorrect([In, MarshalAs(UnmanagedType.LPWStr)] string from, [In, MarshalAs(UnmanagedType.LPWStr)] string to);

        /// <summary>
        /// <para>Gets the value for a given option.</para>
        /// </summary>
        /// <param name="optionId"><para>The ID of the option. </para></param>
        /// <returns>
        /// <para>The value of the option. </para>
        /// </returns>
        [MethodImpl(MethodImplOptions.InternalCall)]
        byte GetOptionValue([In, MarshalAs(UnmanagedType.LPWStr)] string optionId);

        /// <summary>
        /// <para>Gets an enumerator over the IDs of all the speller options available in this speller.</para>
        /// </summary>
        System.Runtime.InteropServices.ComTypes.IEnumString OptionIds 
        { 
            // This is an IUnknown-based COM interface, so the order of members must follow the
            // native vtable. Moving this getter or any other member breaks the calls. This getter
            // has no InternalCall attribute, unlike its neighbours; only the return value is
            // marshalled as an interface.
            [return: MarshalAs(UnmanagedType.Interface)]
            get; 
        }

        /// <summary>
        /// <para>Gets the ID of this ISpellChecker instance.</para>
        /// </summary>
        string Id { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.LPWStr)] get; }

        /// <summary>
        /// <para>Gets the localized name of this ISpellChecker instance.</para>
        /// </summary>
        string LocalizedName
        {
            // The returned name is marshalled as a wide string. As with OptionIds, this getter
            // carries no InternalCall attribute, and its position still counts toward the vtable
            // order.
            [return: MarshalAs(UnmanagedType.LPWStr)]
            get;
        }

        /// <summary>
        /// <para>Registers a handler that is notified when the spell checker changes.</para>
        /// </summary>
        /// <param name="handler"><para>The handler to register.</para></param>
        /// <returns>
        /// <para>A cookie that identifies the registration so it can be removed later.</para>
        /// </returns>
        [MethodImpl(MethodImplOptions.InternalCall)]
        uint add_SpellCheckerChanged([In, MarshalAs(UnmanagedType.Interface)] ISpellCheckerChangedEventHandler handler);

        /// <summary>
        /// <para>Removes a handler that was registered with add_SpellCheckerChanged.</para>
        /// </summary>
        /// <param name="eventCookie"><para>The cookie returned from add_SpellCheckerChanged.</para></param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void remove_SpellCheckerChanged([In] uint eventCookie);

        /// <summary>
        /// <para>Gets the description of a speller option.</para>
        /// </summary>
        /// <param name="optionId"><para>The ID of the option.</para></param>
        /// <returns>
        /// <para>The description of the option.</para>
        /// </returns>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        IOptionDescription GetOptionDescription([In, MarshalAs(UnmanagedType.LPWStr)] string optionId);

        /// <summary>
        /// <para>Checks the spelling of the supplied text in more detail than ISpellChecker::Check.</para>
        /// </summary>
        /// <param name="text"><para>The text to check.</para></param>
        /// <returns>
        /// <para>An enumerator over the spelling errors found in the text.</para>
        /// </returns>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        IEnumSpellingError ComprehensiveCheck([In, MarshalAs(UnmanagedType.LPWStr)] string text);
    }
    #endregion

    #region Interface: ISpellCheckerChangedEventHandler

    /// <summary>
    /// Provides a callback to watch for spell checker changes happening while the application is running.  
    /// <para>Minimum supported client: Windows 8  </para>
    /// <para>Minimum supported server: Windows Server 2012  </para>
    /// <para>Header: spellcheck.h  </para> 
    /// <para>IID: IID_ISpellCheckerChangedEventHandler  </para>
    /// </summary>
    [ComImport, Guid("0B83A5B0-792F-4EAB-9799-ACF52C5ED08A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISpellCheckerChangedEventHandler
    {

        /// <summary>
        /// <para>Called when the spell checker changes. </para>
        /// </summary>
        /// <param name="sender"><para>The ISpellChecker instance that changed.</para></param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Invoke([In, MarshalAs(UnmanagedType.Interface)] ISpellChecker sender);
    }
    #endregion

    #region Interface: ISpellCheckerFactory

    /// <summary>
    /// Provides methods for getting an ISpellChecker object and enumerating the supported languages for spell checking. 
    ///  
    /// <para>Minimum supported client: Windows 8  </para>
    /// <para>Minimum supported server: Windows Server 2012  </para>
    /// <para>Header: spellcheck.h  </para> 
    /// <para>IID: IID_ISpellCheckerFactory  </para>
    /// </summary>
    [ComImport, Guid("8E018A9D-2415-4677-BF08-794EA61F94BB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISpellCheckerFactory
    {


        /// <summary>
        /// <para>Gets an enumerator for the supported spell-checking languages.</para>
        /// </summary>
        /// <returns>
        /// <para>Returns an IEnumString enumerator that provides the supported spell-checking languages as language tags. </para>
        /// </returns>
        [DispId(0x60010000)]
        System.Runtime.InteropServices.ComTypes.IEnumString SupportedLanguages { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// <para>Determines whether a language is supported for spell checking.</para>
        /// </summary>
        /// <param name="languageTag"><para>The language tag (BCP47 tag), such as "en-US", to check for.</para></param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool IsSupported([In, MarshalAs(UnmanagedType.LPWStr)] string languageTag);

        /// <summary>
        /// <para>Creates a spell checker for a language.</para>
        /// </summary>
        /// <param name="languageTag"><para>The language tag (BCP47 tag) of the language to check.</para></param>
        /// <returns>
        /// <para>Receives the ISpellChecker object that can perform spell checking for the specified language.</para>
        /// </returns>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISpellChecker CreateSpellChecker([In, MarshalAs(UnmanagedType.LPWStr)] string languageTag);
    }
    #endregion

    #region Interface: ISpellingError

    /// <summary>
    /// Represents an error found in spell checking.  
    ///  
    /// <para>Minimum supported client: Windows 8  </para>
    /// <para>Minimum supported server: Windows Server 2012  </para>
    /// <para>Header: spellcheck.h  </para> 
    /// <para>IID: IID_ISpellingError  </para>
    /// </summary>
    /// <remarks>
    /// <para>To retrieve the object that implements this interface, call the IEnumSpellingError::Next method.</para>
    /// 
    /// </remarks>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("B7C82D61-FBE8-4B47-9B27-6C0D2E0DE0A3")]
    public interface ISpellingError
    {

        /// <summary>
        /// <para>Gets the index where the spelling error starts in the checked text.</para>
        /// </summary>
        [DispId(0x60010000)]
        uint StartIndex { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// <para>Gets the length of the spelling error in the checked text.</para>
        /// </summary>
        [DispId(0x60010001)]
        uint Length { [MethodImpl(MethodImplOptions.InternalCall)]  get; }

        /// <summary>
        /// <para>Gets the action to take to correct the spelling error.</para>
        /// </summary>
        [DispId(0x60010002)]
        CORRECTIVE_ACTION CorrectiveAction { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// <para>Gets the string that should replace the associated misspelling.</para>
        /// </summary>
        [DispId(0x60010003)]
        string Replacement { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.LPWStr)] get; }
    }
    #endregion

    #region Interface: IUserDictionariesRegistrar

    /// <summary>
    /// <para>Provides methods for registering and unregistering user dictionaries.</para>
    /// <para>Minimum supported client: Windows 8  </para>
    /// <para>Minimum supported server: Windows Server 2012  </para>
    /// <para>Header: spellcheck.h  </para>
    /// <para>IID: IID_IUserDictionariesRegistrar  </para>
    /// </summary>
    [ComImport, Guid("AA176B85-0E12-4844-8E1A-EEF1DA77F586"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUserDictionariesRegistrar
    {

        /// <summary>
        /// <para>Registers a custom dictionary to be used when checking spelling. </para>
        /// </summary>
        /// <param name="dictionaryPath"><para>The path to the dictionary file. </para></param>
        /// <param name="languageTag"><para>The language tag (BCP47 tag) of the dictionary.</para></param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RegisterUserDictionary([In, MarshalAs(UnmanagedType.LPWStr)] string dictionaryPath, [In, MarshalAs(UnmanagedType.LPWStr)] string languageTag);

        /// <summary>
        /// <para>Unregisters a previously registered custom dictionary.</para>
        /// </summary>
        /// <param name="dictionaryPath"><para>The path to the dictionary file.</para></param>
        /// <param name="languageTag"><para>The language tag (BCP47 tag) of the dictionary.</para></param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UnregisterUserDictionary([In, MarshalAs(UnmanagedType.LPWStr)] string dictionaryPath, [In, MarshalAs(UnmanagedType.LPWStr)] string languageTag);
    }
    #endregion
}
