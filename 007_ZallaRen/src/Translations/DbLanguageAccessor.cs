using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common.Translations;

namespace ZallaRen.Translations
{
    /// <summary>
    /// Holds the language that database texts (attribute and value descriptions) are read in and
    /// tells the subscribers when it changes. English is the database's own language; the others
    /// are translations.
    /// </summary>
    public class DbLanguageAccessor : IDbLanguageAccessor
    {
        private readonly List<Func<ChangedEventPayload, Task>> m_subscribers = new();

        public DbLanguageAccessor(Language language)
        {
            Language = language;
        }

        public static DbLanguageAccessor Default { get; } = new(Language.English);

        public Language Language { get; private set; }

        public bool IsTranslated => Language != Language.English;

        public IReadOnlyCollection<Language> AvailableLanguages() => Enum.GetValues<Language>();

        public void Subscribe(Func<ChangedEventPayload, Task> action)
        {
            lock (m_subscribers)
            {
                m_subscribers.Add(action);
            }
        }

        /// <summary>
        /// Switches to language and waits for the subscribers; nothing happens when it is the
        /// current one.
        /// </summary>
        public virtual Task ChangeLanguage(Language language)
        {
            if (language == Language)
            {
                return Task.CompletedTask;
            }

            var payload = new ChangedEventPayload(Language, language);
            Language = language;
            Func<ChangedEventPayload, Task>[] subscribers;
            lock (m_subscribers)
            {
                subscribers = m_subscribers.ToArray();
            }

            return Task.WhenAll(subscribers.Select(subscriber => subscriber(payload)));
        }

        public sealed record ChangedEventPayload(Language OldLanguage, Language NewLanguage);
    }

    /// <summary>
    /// A language that never changes, for programs that show database texts in one language only.
    /// </summary>
    public sealed class FixedDbLanguageAccessor : DbLanguageAccessor
    {
        private FixedDbLanguageAccessor(Language language)
            : base(language)
        {
        }

        public static FixedDbLanguageAccessor English { get; } = new(Language.English);

        public override Task ChangeLanguage(Language language)
            => language == Language ? Task.CompletedTask : throw new InvalidOperationException($"The database language is fixed to {Language}.");
    }
}
