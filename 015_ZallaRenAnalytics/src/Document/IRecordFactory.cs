using System;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Create record objects/instances from methods like GetObjectsByType
    /// </summary>
    public interface IRecordFactory
    {
        /// <summary>
        /// returns an object whose type is as asked that will only be used while the expanded
        /// </summary>
        /// <param name="targetType">type</param>
        /// <param name="propertyName">property name being expanded</param>
        /// <param name="source">classifier definition</param>
        /// <returns>ready for use</returns>
        object Create(Type targetType, string propertyName, object source);

        /// <summary>
        /// attempt to insert the callback for getting the computed value of the given type.
        /// </summary>
        /// <typeparam name="TType">type</typeparam>
        /// <param name="factory">callback</param>
        /// <returns>fluent style return this</returns>
        IRecordFactory RegisterType<TType>(Func<string, TType> factory) where TType : class;

        /// <summary>
        /// attempt to insert the callback for getting the computed value of the given type.
        /// </summary>
        /// <typeparam name="TFrom">requested type</typeparam>
        /// <typeparam name="TTo">actual type</typeparam>
        /// <param name="factory">callback</param>
        /// <returns>fluent style return this</returns>
        IRecordFactory RegisterType<TFrom, TTo>(Func<string, TFrom, TTo> factory) where TFrom : class where TTo : class, TFrom;

        /// <summary>
        /// attempt to insert the callback for getting the computed value of the given type.
        /// </summary>
        /// <typeparam name="TType">type</typeparam>
        /// <param name="factory">callback</param>
        /// <returns>fluent style return this</returns>
        IRecordFactory RegisterType<TType>(Func<string, ManuscriptPropertiesBase, TType> factory) where TType : class;

        /// <summary>
        /// attempt to insert the mapping from the requested type to the actual type.
        /// </summary>
        /// <typeparam name="TFrom">requested type</typeparam>
        /// <typeparam name="TTo">actual type</typeparam>
        /// <returns>fluent style return this</returns>
        IRecordFactory RegisterType<TFrom, TTo>() where TTo : TFrom;

        /// <summary>
        /// attempt to insert the callback for after creating the given type.
        /// </summary>
        /// <param name="callback">callback</param>
        /// <typeparam name="T">type</typeparam>
        void RegisterCreatedCallback<T>(Action<T> callback);

        /// <summary>
        /// Callback method to determine whether a channel is reusable
        /// Return false if the instances of the given type must always be brandnew
        /// 
        /// This callback will allow the otherwise non-deleted type to be deleted under
        /// these circumstances
        /// </summary>
        Func<object, bool> BlockChannelReuse { get; set; }

        /// <summary>
        /// Callback method to determine whether a channel is deleteable
        /// Return false if the instances of the given type must not be removed
        /// 
        /// This callback will not allow a deleted type to be removed under
        /// any circumstances
        /// </summary>
        Func<object, bool> ShouldDelete { get; }

        /// <summary>
        /// assign the callback
        /// </summary>
        /// <param name="callback">Create under these circumstances</param>
        /// <returns>dispose to remove</returns>
        IDisposable UseShouldDeleteCallback(Func<object, bool> callback);

        /// <summary>
        /// Callback method to say whether a new record that has been created
        /// should be attempted to be added to the DataSet
        /// Return false if the instances of the given type must not be added
        /// </summary>
        Func<string, object, bool> ShouldAdd { get; }

        /// <summary>
        /// assign the callback
        /// </summary>
        /// <param name="callback">Create under these circumstances</param>
        /// <returns>dispose to remove</returns>
        IDisposable UseShouldAddCallback(Func<string, object, bool> callback);
    }
}
