/*
 * Maps a document type and name to the factory registered for it and creates a new document
 * through it on each request; the overloads without a name use the empty name. Registering the
 * same type and name again replaces the factory.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Documents
{
	public sealed class DocumentFactoryContainer : IDocumentFactoryContainer
	{
		private readonly Dictionary<(Type Type, string Name), Func<IDocument>> m_factories = new();

		public void Register<T>(DocumentFactoryBase<T> factory) where T : IDocument => Register(string.Empty, factory);

		public void Register<T>(string name, DocumentFactoryBase<T> factory) where T : IDocument
		{
			lock (m_factories)
				m_factories[(typeof(T), name)] = () => factory.Create();
		}

		public T Create<T>() where T : IDocument => Create<T>(string.Empty);

		public T Create<T>(string name) where T : IDocument
		{
			Func<IDocument>? create;
			// The factory runs outside the lock, so creating a document does not block
			// registrations or lookups.
			lock (m_factories)
			{
				if (!m_factories.TryGetValue((typeof(T), name), out create))
					throw new InvalidOperationException($"No document factory is registered for {typeof(T).Name}{(name.Length > 0 ? $" under '{name}'" : "")}.");
			}
			return (T)create();
		}
	}
}
