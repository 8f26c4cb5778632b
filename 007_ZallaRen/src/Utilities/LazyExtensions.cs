namespace ZallaRen.Utilities
{
    using System;
    using System.Threading;

    /// <summary>
    /// Домашние <see cref="Lazy{T}"/> расширения.
    /// </summary>
    public static class LazyExtensions
    {
        /// <summary>
        /// Форсирует value factory и возвращает тот же экземпляр.
        /// </summary>
        /// <typeparam name="T">The type of lazy item.</typeparam>
        /// <param name="lazy">A lazy item.</param>
        /// <returns>The same lazy item.</returns>
        public static Lazy<T> Force<T>(this Lazy<T> lazy)
        {
            // Reading Value runs the factory now, so an exception from the factory surfaces here
            // rather than on first use.
            _ = lazy.Value;
            return lazy;
        }

        /// <summary>
        /// Создает упакованное в <see cref="Lazy{T}"/> значение.
        /// </summary>
        /// <typeparam name="T">The type of value.</typeparam>
        /// <param name="value">A value.</param>
        /// <returns>New lazy item.</returns>
        /// <remarks>
        /// Новый елемент не является для потока безопасным.
        /// </remarks>
        public static Lazy<T> Create<T>(T value) => new Lazy<T>(() => value, LazyThreadSafetyMode.None).Force();
    }
}
