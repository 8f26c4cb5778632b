namespace ZallaRen.Utilities
{
    using System;

    /// <summary>
    /// Домашние <see cref="Guid"/> расширения.
    /// </summary>
    public static class GuidExtensions
    {
        /// <summary>
        /// Возвращает значение, показывающее является ли <see cref="Guid"/> пустым.
        /// </summary>
        /// <param name="this">Идентификатор для проверки.</param>
        /// <returns>true если <see langword="this"/> является <see cref="Guid.Empty"/>; false в противном случае.</returns>
        public static bool IsEmpty(this Guid @this) => @this == Guid.Empty;
    }
}
